using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins
{
	/// <summary>
	/// Switch scanning: at each tick of the common timer the next zone of the current keyboard is
	/// lit, or, once the switch has chosen a zone, the next key of that zone; the switch then
	/// presses the lit key. A long input leaves the zone.
	/// </summary>
	[PRIVOLIAPluginInfo("{94B4D3F2-EDDB-4a91-9740-D8FA6926643E}", PublicName = "Scroller",
		Version = "1.0", Categories = new string[] { "Accessibility" })]
	public class ScrollerPlugin : CVKPluginBase, IScrollerService
	{
		SimpleScroller _scroller;
		/// <summary>
		/// The keys the scroller lit last.
		/// </summary>
		IList<VKey> _lit = new List<VKey>();
		bool _enabled;
		/// <summary>
		/// Ticks counted since the start, the unit of the input durations.
		/// </summary>
		int _ticks;
		/// <summary>
		/// Ticks left before the next step.
		/// </summary>
		int _wait;
		int _buttonDownTicks;

		#region Services
		[Service(Requires = PluginRequirements.MustExistAndRun)]
		public IKeyHighLighterService HighLighter { get; set; }

		[Service(Requires = PluginRequirements.MustExistAndRun)]
		public ICVKCommonTimer CommonTimer { get; set; }

		[Service(Requires = PluginRequirements.MustExistAndRun)]
		public IKeyboardListenerService KeyboardListener { get; set; }

		[Service(Requires = PluginRequirements.MustExistAndRun)]
		public IPointerDeviceDriver PointerDeviceDriver { get; set; }
		#endregion

		/// <summary>
		/// Stores the default of each setting the editor shows, unless the user has one.
		/// </summary>
		internal void InitConfiguration()
		{
			Proxy.Config.User.TryAdd("Enabled", true);
			Proxy.Config.User.TryAdd("ListenMouse", false);
			Proxy.Config.User.TryAdd("ListenKey", true);
			Proxy.Config.User.TryAdd("KeyContacter", Keys.Space);
			Proxy.Config.User.TryAdd("LoopTimesNumber", 1);
			Proxy.Config.User.TryAdd("LongInputDurationRatio", 10);
			Proxy.Config.User.TryAdd("FirstKeyTicksDelay", 1);
		}

		public override void Start()
		{
			InitConfiguration();
			// Built once: it follows the current keyboard by itself.
			if (_scroller == null)
			{
				_scroller = new SimpleScroller(Proxy);
				_scroller.Scroll += OnScroll;
			}
			_enabled = true;
			CommonTimer.Tick += OnTick;
			KeyboardListener.KeyDown += OnKeyDown;
			PointerDeviceDriver.PointerButtonDown += OnPointerButtonDown;
			PointerDeviceDriver.PointerButtonUp += OnPointerButtonUp;
		}

		public override void Stop()
		{
			CommonTimer.Tick -= OnTick;
			KeyboardListener.KeyDown -= OnKeyDown;
			PointerDeviceDriver.PointerButtonDown -= OnPointerButtonDown;
			PointerDeviceDriver.PointerButtonUp -= OnPointerButtonUp;
			HighLighter.SetKeysToHighlight(null);
		}

		/// <summary>
		/// Gets or sets whether the scan runs; other plugins turn it off for a while (the user's
		/// "Enabled" setting turns it off for good).
		/// </summary>
		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		/// <summary>
		/// Turns the scan on again and lights again where it stands.
		/// </summary>
		public void Resume()
		{
			_enabled = true;
			Light();
		}

		/// <summary>
		/// A capture zone keeps the scan on its keys until a long input.
		/// </summary>
		public void SetScrollCaptureState(VKeyboardZone zone, bool capture)
		{
			Proxy.Config[zone]["ScrollCaptureZone"] = capture;
		}

		bool Running
		{
			get { return _enabled && (bool)Proxy.Config.User["Enabled"]; }
		}

		void Light()
		{
			if (Running)
				HighLighter.SetKeysToHighlight(_lit);
		}

		void OnScroll(object sender, ScrollEventArgs e)
		{
			_lit = e.Keys;
			Light();
		}

		void OnTick(object sender, EventArgs e)
		{
			_ticks++;
			if (Running && --_wait <= 0)
			{
				_wait = 1;
				_scroller.Next();
			}
		}

		void OnKeyDown(object sender, KeyHookEventArgs e)
		{
			if (Running && (bool)Proxy.Config.User["ListenKey"] && e.KeyCode == (Keys)Proxy.Config.User["KeyContacter"])
			{
				// The switch key goes no further. The listener tells no key release, so a key is
				// a short input.
				e.Cancel = true;
				Input(0);
			}
		}

		void OnPointerButtonDown(object sender, PointerDeviceEventArgs e)
		{
			_buttonDownTicks = _ticks;
		}

		void OnPointerButtonUp(object sender, PointerDeviceEventArgs e)
		{
			if (Running && (bool)Proxy.Config.User["ListenMouse"])
				Input(_ticks - _buttonDownTicks);
		}

		/// <summary>
		/// An input held LongInputDurationRatio ticks or more leaves the zone; a shorter one acts
		/// on what is lit.
		/// </summary>
		void Input(int ticks)
		{
			if (ticks >= (int)Proxy.Config.User["LongInputDurationRatio"])
				_scroller.LeaveZone();
			else
			{
				_scroller.Act();
				// One key lit after the switch is the first key of the zone the scan goes through:
				// it stays lit FirstKeyTicksDelay ticks.
				if (_lit.Count == 1)
					_wait = (int)Proxy.Config.User["FirstKeyTicksDelay"];
			}
		}
	}
}
