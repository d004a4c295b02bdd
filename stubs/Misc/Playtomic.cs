// Stands in for the Playtomic analytics SDK (Playtomic.Log): nothing is sent anywhere; each call is
// written to the console.
using UnityEngine;

namespace Playtomic
{
	public static class Log
	{
		/// <summary>Logs a play.</summary>
		public static void Play()
		{
			Debug.Log("Playtomic: play");
		}
	}
}
