/*
 * Base for components that send a named message to a list of GameObjects. The inspector sets a
 * parameter type and its text, which Awake converts into parameter. Message then calls the
 * subclass's MessageTarget once for each entry in targetObjects, in list order. The conversion
 * runs again whenever parameter is null, so the None type converts anew on every send.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public abstract class MessageToTargets : MonoBehaviour {
	public enum BasicTypes {
		None,
		Bool,
		Int,
		Float,
		Double,
		Text,
		Vector3,
	}

	#region protected
	protected abstract void MessageTarget(GameObject pTarget);
	#endregion

	#region public
	public List<GameObject> targetObjects = new List<GameObject>();
	public string messageName = string.Empty;
	public object parameter;
	[SerializeField]
	BasicTypes parameterType;
	[SerializeField]
	string parameterValue = string.Empty;
	public SendMessageOptions messageOptions;
	#endregion

	#region private
	/// <summary>
	/// Accepts "(1, 2, 3)" or "1,2,3". Any count other than three parts throws and lists the parts
	/// found. Numbers parse with the invariant culture, as the scene writes them.
	/// </summary>
	static Vector3 ToVector3(string pParameter) {
		// E.g. "(1, 2, 3)" splits into "1", " 2" and " 3"; the empty pieces next to the brackets
		// are dropped.
		string[] vectors = pParameter.Split(new char[] { '(', ',', ')' }, StringSplitOptions.RemoveEmptyEntries);
		if (vectors.Length != 3) {
			string description = string.Empty;
			for (int i = 0; i < vectors.Length; i++) {
				description += "'" + vectors[i] + "'";
			}
			throw new Exception("Array length is not equal to components of Vector3: " + description);
		}
		float x = Convert.ToSingle(vectors[0], CultureInfo.InvariantCulture);
		float y = Convert.ToSingle(vectors[1], CultureInfo.InvariantCulture);
		float z = Convert.ToSingle(vectors[2], CultureInfo.InvariantCulture);
		return new Vector3(x, y, z);
	}

	void Awake() {
		SetParameter();
	}

	/// <summary>
	/// Because Awake calls this, a parameter assigned from code before Awake is overwritten. An
	/// empty parameterValue throws a FormatException for Bool, Int, Float and Double, and Bool
	/// accepts True or False in any letter case.
	/// </summary>
	void SetParameter() {
		switch (parameterType) {
			case BasicTypes.Bool:
				parameter = Convert.ToBoolean(parameterValue);
				break;
			case BasicTypes.Int:
				parameter = Convert.ToInt32(parameterValue);
				break;
			case BasicTypes.Float:
				parameter = Convert.ToSingle(parameterValue, CultureInfo.InvariantCulture);
				break;
			case BasicTypes.Double:
				parameter = Convert.ToDouble(parameterValue, CultureInfo.InvariantCulture);
				break;
			case BasicTypes.Vector3:
				parameter = ToVector3(parameterValue);
				break;
			case BasicTypes.Text:
				parameter = parameterValue;
				break;
			case BasicTypes.None:
				parameter = null;
				break;
			default:
				throw new Exception("BasicTypes value not known.");
		}
	}
	#endregion

	#region protected
	/// <summary>
	/// A non-null parameter assigned from code after Awake is sent unchanged, since conversion only
	/// runs again on null.
	/// </summary>
	protected void Message() {
		if (parameter == null)
			SetParameter();
		foreach (GameObject target in targetObjects) {
			MessageTarget(target);
		}
	}
	#endregion
}
