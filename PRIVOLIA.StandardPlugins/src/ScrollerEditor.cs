/*
 * Builds the settings panel for the scroller plugin and exposes its user-level options, stored in
 * the edited proxy's user config. CreatePanel first initializes the plugin's configuration, then
 * picks a control according to the descriptor type it is asked for. Each property reads its key
 * from the user config and falls back to a fixed default when the key is absent, so an untouched
 * setting behaves as if that default had been stored.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;

namespace PRIVOLIA.StandardPlugins
{
	[PRIVOLIAPluginEditorInfo("{C3525A43-8002-4c6d-9F75-C3524A64ACBE}", AvailableTypes = PRIVOLIATypeDescriptor.User | PRIVOLIATypeDescriptor.VKeyboardZone, EditorOf = "{94B4D3F2-EDDB-4a91-9740-D8FA6926643E}", PublicName = "Scroller editor", Categories = new string[] { "Editor" })]
	public class ScrollerEditor : CVKPluginEditorBase
	{
		// The cast uses `as`, so this yields null when the proxied instance is not a
		// ScrollerPlugin.
		ScrollerPlugin EditedPlugin { get { return this.EditedProxy.Instance as ScrollerPlugin; } }

		#region Create user settings panel (application specific)
		public override Panel CreatePanel(PRIVOLIATypeDescriptor type, object o)
		{
			Panel p = new Panel();
			// This runs before the type check, so configuration is initialized even when the type
			// matches neither branch and null is returned.
			EditedPlugin.InitConfiguration(); // Init the default parameters automatically at the first usage
			if (type == PRIVOLIATypeDescriptor.User)
			{
				ScrollerEditorUserControl uc = new ScrollerEditorUserControl(this);
				p.Controls.Add(uc);
				// The panel takes the control's size so the host lays it out at the control's
				// natural dimensions.
				p.Size = uc.Size;
				return p;
			}
            if (type == PRIVOLIATypeDescriptor.VKeyboardZone)
            {               
                // For the zone descriptor the caller must pass the zone being edited as `o`; it is
                // cast without a check.
                ScrollerEditorZoneControl uc = new ScrollerEditorZoneControl(EditedPlugin, (VKeyboardZone)o);
                p.Controls.Add(uc);
                p.Size = uc.Size;
                return p;
            }
			// Any other descriptor type gets no panel.
			return null;
		}
		#endregion

		#region User properties
		public bool Enabled
		{
			get
			{
				object v = this.EditedProxy.Config.User["Enabled"];
				// An absent value reads as true, so the scroller counts as enabled until this is
				// explicitly set to false.
				return v == null || (bool)v;
			}
			set
			{
				this.EditedProxy.Config.User["Enabled"] = value;
			}
		}

		public bool ListenMouse
		{
			get
			{
				object v = this.EditedProxy.Config.User["ListenMouse"];
				// Unlike Enabled and ListenKey, an absent value here reads as false.
				return v != null && (bool)v ;
			}
			set
			{
				this.EditedProxy.Config.User["ListenMouse"] = value;
			}
		}

		public bool ListenKey
		{
			get
			{
				object v = this.EditedProxy.Config.User["ListenKey"];
				return v == null || (bool)v;
			}
			set
			{
				this.EditedProxy.Config.User["ListenKey"] = value;
			}
		}

		public Keys KeyContacter
		{
			get
			{
				object v = this.EditedProxy.Config.User["KeyContacter"];
				if (v != null)
					return (Keys)v;
				// With no stored key, Space is the contact key.
				return Keys.Space;
			}
			set
			{
				this.EditedProxy.Config.User["KeyContacter"] = value;
			}
		}

		public int LoopTimesNumber
		{
			get
			{
				object v = this.EditedProxy.Config.User["LoopTimesNumber"];
				if (v != null)
					return (int)v;
				// One full pass over a zone's keys by default before scanning returns to zones.
				return 1;
			}
			set
			{
				this.EditedProxy.Config.User["LoopTimesNumber"] = value;
			}
		}

		public int LongInputDurationRatio
		{
			get
			{
				object v = this.EditedProxy.Config.User["LongInputDurationRatio"];
				if (v != null)
					return (int)v;
				// Defaults to 10 when nothing is stored.
				return 10;
			}
			set
			{
				this.EditedProxy.Config.User["LongInputDurationRatio"] = value;
			}
		}

		public int FirstKeyTicksDelay
		{
			get
			{
				object v = this.EditedProxy.Config.User["FirstKeyTicksDelay"];
				if (v != null)
					return (int)v;
				// Defaults to 1 when nothing is stored.
				return 1;
			}
			set
			{
				this.EditedProxy.Config.User["FirstKeyTicksDelay"] = value;
			}
		}
		#endregion
	}
}
