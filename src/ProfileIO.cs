/*
 * Loads and saves the profile and the global settings as JSON text, with one backup slot per
 * stored name. The abstract base does the JsonFx conversion and the recovery logic. The two
 * subclasses only supply storage: one keeps files under Application.persistentDataPath with hashed
 * names, the other keeps PlayerPrefs entries under the raw name. Every save first copies the
 * current stored text into the backup slot and then overwrites it. A load that finds the text
 * missing, or fails to read it, restores that backup once and retries before falling back to a
 * fresh object.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
using System.Text;

public abstract class ProfileIO
{
	// -- static

	public static ProfileIO Create()
	{
		// Always returns the file-backed store; the PlayerPrefs store is not selected here.
		return new ProfileIO_File();
	}
	

	// -- instance

	private const string GLOBALS_NAME = "globals.bnrconfig"; 

	public abstract bool NameExists(string inName);

	public string currentName { get; protected set; }

	public ProfileData LoadProfile(string inName, bool isLoadingBackup = false)
	{
		currentName = inName;
		return Load<ProfileData>(inName);
	}
	
	public void SaveProfile()
	{
		string json = JsonWriter.Serialize(Profile.current);
		// Backing up before the write keeps the previously saved text in the backup slot, so a bad
		// write still leaves the last save restorable.
		CopyBackup(currentName);
		WriteName(currentName, json);
	}

	public GlobalData LoadGlobals()
	{
		return Load<GlobalData>(GLOBALS_NAME);
	}

	public void SaveGlobals()
	{
		string json = JsonWriter.Serialize(Profile.globals);
		CopyBackup(GLOBALS_NAME);
		WriteName(GLOBALS_NAME, json);
	}

	private T Load<T>(string inName, bool isLoadingBackup = false) where T : new()
	{
		if(NameExists(inName))
		{
			try
			{
				JsonReader json_reader = new JsonReader(ReadName(inName));
				return json_reader.Deserialize<T>();
			}
			catch(JsonTypeCoercionException typeCoercion)
			{
				Debug.LogError("THIS IS VERY BAD: JsonTypeCoercionException reading '" + inName + "': " + typeCoercion);
				// A type coercion failure does not try the backup and goes straight to a default.
				// For a class T, default(T) is null, so a new T is built.
				return default(T) != null ? default(T) : new T();
			}
			catch(Exception ex)
			{
				// isLoadingBackup stops the recursion after one restore-and-retry: the second call
				// reaches the else branch instead of restoring again.
				if(!isLoadingBackup && BackupExists(inName))
				{
					Debug.LogWarning("Exception reading '" + inName + "', attempting to restore from backup: " + ex);
					RestoreBackup(inName);
					return Load<T>(inName, true);
				}
				else
				{
					Debug.LogError("Exception reading '" + inName + "', no backup or backup failed: " + ex);
					return default(T) != null ? default(T) : new T();
				}
			}
		}
		else if(!isLoadingBackup && BackupExists(inName))
		{
			Debug.LogWarning("Could not find '" + inName + "', attempting to restore from backup");
			RestoreBackup(inName);
			return Load<T>(inName, true);
		}
	
		Debug.LogWarning("Could not find '" + inName + "', using default values");
		return default(T) != null ? default(T) : new T();
	}
	
	public abstract string ReadName(string inName);
	public abstract void WriteName(string inName, string inJson);
	public abstract void RemoveName(string inName);
	protected abstract bool BackupExists(string inName);
	protected abstract void CopyBackup(string inName);
	protected abstract void RestoreBackup(string inName);
	
	public void RenameCurrent(string inNewName)
	{
		string oldName = currentName;
		currentName = inNewName;
		
		// The profile is saved under the new name before the old entry is removed. The old name is
		// deleted only when the new stored entry exists; otherwise currentName reverts to the old
		// name.
		SaveProfile();
		
		if(NameExists(inNewName))
		{
			// Renaming to the same name must not delete the entry that was just saved.
			if(oldName != inNewName)
				RemoveName(oldName);
		}
		else
		{
			Debug.Log(String.Format("Couldn't rename profile: {0} to {1}", oldName, inNewName));
			currentName = oldName;
		}
	}
}

public class ProfileIO_File : ProfileIO
{
	public override bool NameExists(string inName)
	{
		return System.IO.File.Exists(ResolvePath(inName));
	}

	public override string ReadName(string inName)
	{
		return System.IO.File.ReadAllText(ResolvePath(inName));
	}

	public override void WriteName(string inName, string inJson)
	{
		try
		{
			System.IO.File.WriteAllText(ResolvePath(inName), inJson);
		}
		catch(Exception ex)
		{
			Debug.LogError("Exception during file write: " + ex);
		}
	}

	public override void RemoveName(string inName)
	{
		System.IO.File.Delete(ResolvePath(inName));
	}

	protected override bool BackupExists(string inName)
	{
		return System.IO.File.Exists(ResolveBackupPath(inName));
	}
	
	protected override void CopyBackup(string inName)
	{
		if(NameExists(inName))
		{
			try
			{
				System.IO.File.Copy(ResolvePath(inName), ResolveBackupPath(inName), true);
			}
			catch(Exception ex)
			{
				Debug.LogError("Exception during backup copy: " + ex);
			}
		}
	}
	
	protected override void RestoreBackup(string inName)
	{
		if(BackupExists(inName))
		{
			try
			{
				System.IO.File.Copy(ResolveBackupPath(inName), ResolvePath(inName), true);
			}
			catch(Exception ex)
			{
				Debug.LogError("Exception during backup restore: " + ex);
			}
		}
	}
	
	private string ResolveBackupPath(string inName)
	{
		return ResolvePath(inName, "bak");
	}
	
	private string ResolvePath(string inName, string inPrefix = "")
	{
		// Names map to an MD5 hex digest inside the persistent data folder, and the backup slot
		// uses the same digest prefixed by bak.
		return System.IO.Path.Combine(Application.persistentDataPath, inPrefix + HashName(inName));
	}

	private Dictionary<string, string> mCachedHashes = new Dictionary<string, string>(10);

	private string HashName(string inName)
	{
		string result;
		if(!mCachedHashes.TryGetValue(inName, out result))
		{
			System.Security.Cryptography.MD5CryptoServiceProvider provider =
				new System.Security.Cryptography.MD5CryptoServiceProvider();

			byte[] stringbuffer = System.Text.Encoding.Default.GetBytes(inName);
			// Digests are cached per name because every path resolution hashes again. The hex
			// string is uppercase, with the dashes that BitConverter inserts removed.
			result = System.BitConverter.ToString(provider.ComputeHash(stringbuffer)).Replace("-", string.Empty);
			mCachedHashes[inName] = result;
		}
		return result;
	}
};

public class ProfileIO_Web : ProfileIO
{
	public override bool NameExists(string inName)
	{
		return PlayerPrefs.HasKey(inName);
	}

	public override string ReadName(string inName)
	{
		return PlayerPrefs.GetString(inName);
	}

	public override void RemoveName(string inName)
	{
		PlayerPrefs.DeleteKey(inName);
	}
	
	protected override bool BackupExists(string inName)
	{
		return PlayerPrefs.HasKey(ResolveBackupName(inName));
	}
	
	protected override void CopyBackup(string inName)
	{
		// Backup and restore copy the stored string between the raw key and the bak-prefixed key
		// through WriteName, which also calls PlayerPrefs.Save.
		if(NameExists(inName))
			WriteName(ResolveBackupName(inName), ReadName(inName));
	}
	
	protected override void RestoreBackup(string inName)
	{
		if(NameExists(ResolveBackupName(inName)))
			WriteName(inName, ReadName(ResolveBackupName(inName)));
	}
	
	public override void WriteName(string inName, string inJson)
	{
		PlayerPrefs.SetString(inName, inJson);
		PlayerPrefs.Save();
	}
	
	private string ResolveBackupName(string inName)
	{
		return "bak"+inName;
	}
};
