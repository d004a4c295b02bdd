// Stands in for the back-end vendor's LORDATIXLibrary.CasualPlayerPrefs, named only by an alias in
// ChallengeFriendsEntry.cs (`using PlayerPrefs = LORDATIXLibrary.CasualPlayerPrefs;`) that is never used.
namespace LORDATIXLibrary
{
	public static class CasualPlayerPrefs
	{
	}
}
