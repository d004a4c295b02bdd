/*
 * Maps achievement title keys to icon textures through one scene instance. The instance accessor
 * uses an existing handler, else instantiates a Resources prefab, else creates an empty one.
 * GetIconByName builds the name-to-texture dictionary from the serialized entries on first use and
 * returns a fixed Resources texture for unknown names. Reset refills the entries from
 * CheevoManager.cheevos, and while it runs isResetting makes every icon lookup return null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Direct reference to cheevo icons.
/// Only used in inspector.
/// </summary>
public class CheevoIconHandler : MonoBehaviour {
	[System.Serializable]
	private class CheevoIconHandlerEntry {
		public string name;
		public Texture2D icon;
	}

	#region fields

	private static bool isResetting;
	[SerializeField]
	private List<CheevoIconHandlerEntry> entries;
	/// <summary>
	/// Built once on first use; entries edited after that are not picked up.
	/// </summary>
	private Dictionary<string, Texture2D> iconsByName;
	private static CheevoIconHandler _instance;

	#endregion fields

	#region accessors

	public static CheevoIconHandler instance {
		get {
            if (_instance == null) {
                CheevoIconHandler[] result = FindSceneObjectsOfType(typeof(CheevoIconHandler)) as CheevoIconHandler[];
                if(result != null && result.Length != 0) {
                    _instance = result[0];
                } else {
                    GameObject prefab = Resources.Load("CheevoIconHandler") as GameObject;
                    if(prefab != null) {
                        Debug.Log("No cheevo icon handler in scene; creating from prefab");
                        _instance = (Instantiate(prefab) as GameObject).GetComponent<CheevoIconHandler>();
                    } else {
                        Debug.LogWarning("No cheevo icon handler prefab in project; creating from scratch");
                        _instance = (new GameObject("CheevoIconHandler")).AddComponent<CheevoIconHandler>();
                    }
                }
            }
            return _instance;
        }
        private set {
            _instance = value;
        }
	}

	#endregion accessors

	public static Texture2D GetIconByName(string inName) {
		if(isResetting)
			return null;

		instance.BuildIconMap();

		Texture2D result;
		if(instance.iconsByName.TryGetValue(inName, out result)) {
			return result;
		}
		Debug.Log("Missing icon: " + inName);
		return Resources.Load("CHEEVO_TECHTONIC_PIC") as Texture2D;
	}

	protected void Awake() {
        // The first handler keeps the instance and later ones destroy this component, so all
        // lookups share one map.
        if (_instance == null || _instance == this) {
            BuildIconMap();
            _instance = this;
        } else {
            Destroy(this);
        }
    }

	protected void Reset() {
		isResetting = true;
		entries = new List<CheevoIconHandlerEntry>();
		foreach(Cheevo c in CheevoManager.cheevos) {
			// Each icon is loaded by the title key plus _PIC, falling back to the shared texture;
			// an entry is skipped only when both loads fail.
			string path = c.titleKey + "_PIC";
			Texture2D t = Resources.Load(path) as Texture2D;
			if(t == null)
				t = Resources.Load("CHEEVO_TECHTONIC_PIC") as Texture2D;
			if(t != null) {
				var entry = new CheevoIconHandlerEntry();
				entry.name = c.titleKey;
				entry.icon = t;
				entries.Add(entry);
			}
		}
		isResetting = false;
	}

	void BuildIconMap() {
		if(iconsByName == null) {
			if(entries != null) {
				iconsByName = new Dictionary<string, Texture2D>(entries.Count);
				for(int i = 0; i < entries.Count; i++) {
					// Dictionary.Add throws if two entries share a name.
					iconsByName.Add(entries[i].name, entries[i].icon);
				}
			} else {
				iconsByName = new Dictionary<string, Texture2D>();
			}
		}
	}
}
