/*
 * Routes bridge calls by method name. Bind stores handlers under the lowercased name and stacks
 * several handlers on one name. Invoke looks up the lowercased name and passes the caller's own
 * spelling and the arguments in BridgeEventArgs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UWK
{
    public class BridgeEventArgs : EventArgs
    {
        public string MethodName;

        public string[] Args;

        public BridgeEventArgs(string methodName, string[] args)
        {
            this.MethodName = methodName;
            this.Args = args;
        }
    }

    public class BridgeObject
    {
        public Dictionary<string, string> Properties = new Dictionary<string, string>();

        public string Name;

        private Dictionary<string, BridgeEventHandler> callbacks = new Dictionary<string, BridgeEventHandler>();

        public void Invoke(string methodName, string[] parms)
        {
            // JavaScript and HTML bridges are case-insensitive
            string key = methodName.ToLower();

            // Names never bound are ignored without error; e.g. after Bind("OnReady"), both
            // Invoke("ONREADY") and Invoke("onready") reach key onready.
            if (!this.callbacks.ContainsKey(key)) return;

            this.callbacks[key].Invoke(this, new BridgeEventArgs(methodName, parms));
        }

        public void Bind(string methodName, BridgeEventHandler handler)
        {
            methodName = methodName.ToLower();

            if (!callbacks.ContainsKey(methodName))
            {
                this.callbacks[methodName] = handler;
            }
            else
            {
                this.callbacks[methodName] += handler;
            }
        }
    }
}
