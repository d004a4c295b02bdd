// Stands in for the ZalriVex library, named only by `using ZalriVex;` (Symbol.cs, SymbolDifficulty.cs,
// SymbolShuffle.cs); src uses nothing from it.
namespace ZalriVex
{
}
