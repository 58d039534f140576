/*
 * Keeps a registry that maps each command name to the object that published it, and raises an
 * event as each name is added or removed. Start creates the dictionary and Stop discards it, so
 * publishing needs Start first; unpublishing is skipped while stopped.
 */
using System;
using System.Collections.Generic;
using CVK.Services;
using PRIVOLIA.Kernel.Plugin;

// make the file a CVK plugin
namespace PRIVOLIA.StandardPlugins
{
	[PRIVOLIAPluginInfo("{39A9C9E1-82A3-49ab-B59C-B661E2F64810}",
	   PublicName = "CommandBlackboardPlugin", DefaultPluginStatus = PRIVOLIAPluginStatus.AutomaticStart,
		Version = "1.0", Categories = new string[]{"Advanced"})]

    public class CommandBlackboardPlugin : CVKPluginBase, CVK.Services.ICommandBlackboardService
    {
		
		public event CommandAvailableEventHandler CommandAvailable;

		public event CommandUnavailableEventHandler CommandUnavailable;

		private IDictionary<string, object> _commandList;

		public override void Start()
		{
			_commandList = new Dictionary<string, object>();
		}

		public override void Stop()
		{
			_commandList = null;
		}

        public void PublishCommand(object sender, string[] command)
        {
			foreach (string c in command) 
			{
				// Dictionary.Add throws on a name that is already published, leaving earlier names
				// of the same array registered and announced.
				_commandList.Add(c,sender);
				if (CommandAvailable != null)
					CommandAvailable(sender, new CommandEventArgs(c));
			}
        }

        public void UnpublishCommand(object sender, string[] command)
		{
			// we need to check if we are loaded or not because the GC prevent the message from being lost after the dump
			if (this.Proxy != null && this.Proxy.IsRunning && _commandList != null)
			{
				foreach (string c in command)
				{
					_commandList.Remove(c);
					// The event fires even when the name was not registered.
					if (CommandUnavailable != null)
						CommandUnavailable(sender, new CommandEventArgs(c));
				}
			}
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			// Yields KeyValuePair<string, object> entries pairing each name with its sender.
			return (_commandList.GetEnumerator());
		}
	}
}
