/*
 * Drives a two-level scan over the current keyboard: first it cycles through zones holding at
 * least one scrollable key, then, once a zone is entered, through that zone's scrollable keys.
 * Next advances, Act enters the lit zone or presses the lit key, and LeaveZone returns to zone
 * level. Each of these ends in ApplyChanges, which wraps _index and raises Scroll with the keys to
 * highlight. Keyboard and mode changes reset the shared state and reload the zones. Zones flagged
 * with ScrollCaptureZone keep scanning inside themselves after a key press or a completed loop.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;

namespace PRIVOLIA.StandardPlugins
{
	class SimpleScroller
	{
		ICVKLivePluginProxy _proxy;
		/// <summary>
		/// True while scanning zones, false while scanning keys of _cur.
		/// </summary>
		bool _bZone = true;
		/// <summary>
		/// _index -1 means nothing is lit yet, and _loops counts completed passes over _keys.
		/// </summary>
		int _index, _loops;
		VKeyboardZone _cur;
		IList<VKey> _keys;
		IList<VKeyboardZone> _zones;
		/// <summary>
		/// The same list instance goes into every ScrollEventArgs, so handlers see it cleared and
		/// refilled on the next step.
		/// </summary>
		IList<VKey> _result;
		CVKContext _ctx;
		object _lock = new object();

		internal SimpleScroller(ICVKLivePluginProxy proxy)
		{
			_proxy = proxy;
			_index = -1;
			_ctx = proxy.PRIVOLIAContext;
			// Mode changes are followed only on the current keyboard; KeyboardChanged moves this
			// subscription when the keyboard switches.
			_ctx.CurrentKeyboardChanged += KeyboardChanged;
			if (_ctx.CurrentKeyboard != null)
				_ctx.CurrentKeyboard.CurrentModeChanged += ModeChanged;
			_result = new List<VKey>();
			_keys = new List<VKey>();
			_zones = new List<VKeyboardZone>();
			LoadZones();
		}

		public int LoopTimesNumber
		{
			// The value is unboxed directly, so the key must already be present in the user
			// config.
			get { return (int)_proxy.Config.User["LoopTimesNumber"]; }
			set { _proxy.Config.User["LoopTimesNumber"] = value; }
		}

		/// <summary>
		/// _cur and _result are left as they were; only the navigation position is reset.
		/// </summary>
		void Reset()
		{
			_loops = 0;
			_index = -1;
			_keys.Clear();
			_zones.Clear();
			_bZone = true;
		}

		void KeyboardChanged(object sender, CurrentKeyboardChangedEventArgs e)
		{
			if (e.CurrentKeyboard != null)
				e.CurrentKeyboard.CurrentModeChanged += ModeChanged;
			if (e.PreviousKeyboard != null)
				e.PreviousKeyboard.CurrentModeChanged -= ModeChanged;
			// With _index at -1, the next call to Next lights zone 0.
			Reset();
			LoadZones();
		}

		void ModeChanged(object sender, VKeyboardModeEventArgs e)
		{
			Reset();
			LoadZones();
		}

		public event ScrollEventHandler Scroll;

		public bool GotoZone(VKeyboardZone z)
		{
			// The zone must belong to the current keyboard and, after the reload, still hold a
			// scrollable key.
			if (z != null && _ctx.CurrentKeyboard != null && _ctx.CurrentKeyboard.Zones.Contains(z))
			{
				LoadZones();
				if (_zones.Contains(z))
				{
					LoadKeys(z);
					_bZone = false;
					_loops = 0;
					_index = 0;
					ApplyChanges();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Go to next element : zone or key
		/// </summary>
		public void Next()
		{
			// With 3 keys and LoopTimesNumber 2, _index goes 0,1,2, and at 3 _loops becomes 1 and
			// ApplyChanges wraps to 0. The next time it reaches 3, _loops hits 2, so scanning
			// returns to zones unless _cur is a capture zone.
			_index++;
			if (!_bZone && _index >= _keys.Count)
			{
				_loops++;
				if (_loops >= LoopTimesNumber)
				{
					_index = 0;
					_loops = 0;
                    if (!IsCaptureZone(_cur))
                    {
                        LoadZones();
                        _bZone = true;
                    }
				}
			}
			// Positions past the end are also wrapped by ApplyChanges; reloading here picks up
			// zones whose keys changed.
			if (_bZone && _index > _zones.Count)
				LoadZones();
			ApplyChanges();
		}

		public bool Act()
		{
			if (_bZone)
			{
				// _index is within _zones only after ApplyChanges has wrapped it: before the first
				// step, or with no zone to scan, nothing is lit and there is nothing to enter.
				if (_index < 0 || _index >= _zones.Count)
					return false;
				var z = _zones[_index];
				LoadKeys(z);
				_bZone = false; // now, traverse keys
				_loops = 0;
				_index = 0;
				ApplyChanges();
			}
			else
			{
				// _index was wrapped into _keys by the last ApplyChanges.
				var k = _keys[_index];
				// Push followed by Release(true) performs one complete key press.
				k.Push(); 
				k.Release(true);
				_loops = 0;
				_index = 0;
                // In a capture zone, scanning stays on its keys and restarts at the first one.
                if (!IsCaptureZone(k.VKeyboardZone))
                {
                    LoadZones();
                    _bZone = true; // now, traverse zones
                }
				ApplyChanges();
			}
			return true;
		}

		/// <summary>
		/// Back to zone navigation if we are navigation accross all keys
		/// </summary>
		public bool LeaveZone()
		{
			if (!_bZone)
			{
				LoadZones();
				_index = 0;
				_loops = 0;
				_bZone = true;
				ApplyChanges();
				return true;
			}
			return false;
		}

		void ApplyChanges()
		{
			if (_bZone)
			{
				if (_zones.Count > 0)
				{
					// For example, _index 4 with 3 zones becomes 1. With no zones, _result keeps
					// its previous contents but Scroll is still raised.
					_index %= _zones.Count;
					var z = _zones[_index];
					_result.Clear();
					// A lit zone highlights all of its keys, scrollable or not.
					foreach (var k in z.Keys)
						_result.Add(k);
				}
			}
			else
			{
				if (_keys.Count > 0)
				{
					_index %= _keys.Count;
					var k = _keys[_index];
					_result.Clear();
					_result.Add(k);
				}
			}
			if (Scroll != null)
				Scroll(this, new ScrollEventArgs(_result));
		}

		/// <summary>
		/// Load navigation zones
		/// </summary>
		void LoadZones()
		{
			_zones.Clear();
			// With no current keyboard there is no zone to scan.
			if (_ctx.CurrentKeyboard == null)
				return;
			foreach (var z in _ctx.CurrentKeyboard.Zones)
			{
				bool hasScrollableKey = false;
				foreach (var k in z.Keys)
					if (IsScrollable(k))
					{ hasScrollableKey = true; break; }
				if (hasScrollableKey)
					_zones.Add(z);
			}
		}

		/// <summary>
		/// Load keys of given zone
		/// </summary>
		void LoadKeys(VKeyboardZone z)
		{
			_keys.Clear();
			_cur = z;
			// Keys are taken by enumerating the zone itself, while LoadZones uses z.Keys.
			foreach (var k in z)
			{
				if (IsScrollable(k))
					_keys.Add(k);
			}
		}

		/// <summary>
		/// Indicate if given key is scrollable
		/// </summary>
		bool IsScrollable(VKey k)
		{
			// A key is scrollable when its current layout is visible and it has some command or
			// label.
			return k.Current.CurrentLayout.Visible && !IsEmpty(k);
		}

		/// <summary>
		/// Indicate if given key is empty
		/// </summary>
		bool IsEmpty(VKey k)
		{
			VActualKey a = k.Current;
			// Empty means no down, up or pressed commands and both labels blank.
			return a.OnKeyDownCommands.Length == 0 && a.OnKeyUpCommands.Length == 0 && a.OnKeyPressedCommands.Length == 0
				&& a.UpLabel.Length == 0 && a.DownLabel.Length == 0;
		}

        public bool IsCaptureZone(VKeyboardZone z)
        {
            object o = this._proxy.Config[z]["ScrollCaptureZone"];
            // A zone with no stored value is not a capture zone.
            return o != null ? (bool)o : false;
        }
    }

	delegate void ScrollEventHandler(object sender, ScrollEventArgs e);

	class ScrollEventArgs
	{
		public IList<VKey> Keys { get { return this._keys; } }
		IList<VKey> _keys;
		public ScrollEventArgs(IList<VKey> keys)
		{
			// The caller's list is stored as is, so later changes to it show through Keys.
			_keys = keys;
		}
	}
}
