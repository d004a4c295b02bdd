// Stands in for the UnityHack library, named only by `using UnityHack;` (DuplicationNode.cs); src uses
// nothing from it.
namespace UnityHack
{
}
