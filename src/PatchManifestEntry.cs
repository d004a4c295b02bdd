using System.Collections.Generic;

/// <summary>
/// One version's entry in the patch manifest, a JSON object keyed by game version: where the patch
/// for that version is downloaded from, the SHA-1 of the download, and the notes shown before the
/// player accepts it.
/// </summary>
public class PatchManifestEntry
{
	public string downloadURL;
	public string checksum;
	public List<string> notes;
}
