/*
 * Tracks one command's completion. The handler subscribes to Plugin.ProcessReturn when built,
 * ignores returns for other command ids, and on the first matching id unsubscribes and raises
 * Process once with null as sender.
 */
namespace UWK
{
    using System;

    public class CommandProcessEventArgs : EventArgs
    {
        public Command Cmd;

        public CommandProcessEventArgs(Command cmd)
        {
            Cmd = cmd;
        }
    }

    public class CommandHandler
    {
        private Command cmd;

        public CommandHandler(ref Command cmd)
        {
            this.cmd = cmd;
            Plugin.ProcessReturn += this.OnProcessReturn;
        }

        public event CommandProcessEventHandler Process;

        public void OnProcessReturn(object sender, CommandProcessEventArgs args)
        {
            if (args.Cmd.id != this.cmd.id) return;

            Plugin.ProcessReturn -= this.OnProcessReturn;

            if (this.Process != null)
            {
                this.Process(null, args);
            }
        }
    }
}
