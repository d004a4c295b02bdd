// Stands in for the part of the web-view plug-in (namespace UWK) that src/UWK does not hold: the Bridge
// that binds page-script callbacks to BridgeObjects, the Plugin's command returns, the Command and the
// handler delegates. The stand-in runs no page script and issues no commands, so bound callbacks and
// ProcessReturn subscribers are kept but never called.
using System;
using System.Collections.Generic;

namespace UWK
{
	public delegate void BridgeEventHandler(object sender, BridgeEventArgs args);
	public delegate void CommandProcessEventHandler(object sender, CommandProcessEventArgs args);

	/// <summary>A request to the plug-in, matched with its return by id.</summary>
	public struct Command
	{
		public int id;
	}

	public static class Bridge
	{
		/// <summary>The objects page scripts call, by name (case-insensitive, as the bridge is).</summary>
		static readonly Dictionary<string, BridgeObject> sObjects = new Dictionary<string, BridgeObject>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Binds the handler to a call of objectName.methodName from a page's script.</summary>
		public static void BindCallback(string objectName, string methodName, BridgeEventHandler handler)
		{
			BridgeObject target;
			if (!sObjects.TryGetValue(objectName, out target)) {
				target = new BridgeObject();
				target.Name = objectName;
				sObjects[objectName] = target;
			}
			target.Bind(methodName, handler);
		}
	}

	public static class Plugin
	{
		static CommandProcessEventHandler sProcessReturn;

		/// <summary>Raised when the plug-in returns a command.</summary>
		public static event CommandProcessEventHandler ProcessReturn
		{
			add { sProcessReturn += value; }
			remove { sProcessReturn -= value; }
		}
	}
}
