// Stands in for the ClipboardHelper from the Unity community wiki (the system clipboard as a string): here
// the clipboard is a string held in the process.
public static class ClipboardHelper
{
	public static string clipBoard { get; set; } = string.Empty;
}
