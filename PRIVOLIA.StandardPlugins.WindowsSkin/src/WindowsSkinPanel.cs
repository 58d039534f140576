/*
 * Draws a virtual keyboard as one KeyRenderer control per key, scaled to the window.
 * ComputeContext rebuilds everything from the proxy's current keyboard: it sizes the form to the
 * layout, replaces the key controls, fills _keys and scales the renderers with ForceResize. Render
 * is the single place that reads a key's appearance from the proxy's configuration, and
 * RefreshContext, UpdateKey and SetKeysTransparent re-run it on existing renderers. The other
 * internal methods push one setting change, highlight state or size change onto the renderers held
 * in _keys, so they reach only keys created by the last ComputeContext.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.Kernel;
using CVK.Services;
using PRIVOLIA.GraphicBasic;

namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    /// <summary>
    /// Keyboard's panel 
    /// </summary>
    internal class WindowsSkinPanel : Panel
    {
        /// <summary>
        /// Maps each rendered key to its control. Only keys of visible zones are added, so indexing
        /// with a key from a hidden zone throws KeyNotFoundException.
        /// </summary>
        private IDictionary<VKey, KeyRenderer> _keys;
        // KeyRenderers for Highliting
        private IList<VKey> _keysSendByTheHighliter;
        // Size of Keyboard
        private Size _basicClientSize;
        //Proxy
        private ICVKLivePluginProxy _proxy;

        //Ratio
        private float _xRatio = 1;
        /// <summary>
        /// Both ratios are the current client size divided by _basicClientSize. They start at 1 and
        /// ForceResize recomputes them; for example a 600-wide panel over a 400-wide layout gives
        /// an x ratio of 1.5.
        /// </summary>
        private float _yRatio = 1;

        #region Constructor
        /// <summary>
        /// Every method that reads the configuration or the current keyboard needs the proxy, and
        /// the parameterless constructor is private, so panels can only be built through this one.
        /// </summary>
        internal WindowsSkinPanel(ICVKLivePluginProxy Proxy) : this()
        {
            _proxy = Proxy;
        }

        private WindowsSkinPanel()
        {
            // Setup
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ResumeLayout(true);
            this.Name = "CVK_Windows_Skin_Panel";
            BorderStyle = BorderStyle.None;
            this.DoubleBuffered = true;

            // Initialize _keys
            _keys = new Dictionary<VKey, KeyRenderer>();
        }
        #endregion

        #region Highliting

        /// <summary>
        /// Keys currently highlighted by the highlighter, which ClearHighlightedKeyRenderers leaves
        /// alone. The value may be null.
        /// </summary>
        internal IList<VKey> KeySentByHighlighter
        {
            get { return _keysSendByTheHighliter; }
            set { _keysSendByTheHighliter = value; }
        }
        #endregion

        #region Converting Point in Screen in Panel
        internal Point ConvertToClient(Point pt)
        {
            return PointToClient(pt);
        }

        /// <summary>
        /// Takes a screen point and converts it to panel coordinates before testing it against the
        /// client area.
        /// </summary>
        internal bool IsOverPanel(Point pt)
        {
            Point newPt = this.PointToClient(pt);
            if (ClientRectangle.Contains(newPt))
                return true;
            else
                return false;

        }
        #endregion

        #region Calculate Context
        /// <summary>
        /// Compute Context
        /// </summary>
        internal void ComputeContext()
        {
            _keys.Clear();
            // With no current keyboard the window keeps its size and the rest is skipped.
            VKeyboard vkeyboard = _proxy.CVKContext.CurrentKeyboard;

            // Resize Window
            if (vkeyboard != null)
                this.FindForm().ClientSize = _basicClientSize =
                    new Size(vkeyboard.CurrentLayout.Width, vkeyboard.CurrentLayout.Height);
            
            // _basicClientSize now holds the layout size, which ForceResize below divides by.
            if (vkeyboard != null)
            {
                // Old key controls are removed and disposed here, matching the _keys.Clear above,
                // so controls and the dictionary stay in step.
                while (this.Controls.Count > 0)
                    this.Controls[0].Dispose();
                this.Controls.Clear();
                this.SuspendLayout();

                // Transparency mode
                if (_proxy.Config.FindClosestValue("IsTransparency", vkeyboard.CurrentLayout) == null)
                {
                    // When the configuration has no IsTransparency value for this layout, the
                    // background image is shown.
                    SetTransparency(false);
                }
                else
                {
                    SetTransparency((bool)_proxy.Config.FindClosestValue("IsTransparency", vkeyboard.CurrentLayout));
                }
                
                // Initialize keyrenders in zones
                KeyRenderer keyRenderer;
                foreach (VKeyboardZone zone in vkeyboard.Zones)
                {
                    // A zone without a Visible setting is given true in the configuration, so new
                    // zones show by default and the cast below always finds a bool.
                    if (!_proxy.Config[zone].Contains("Visible"))
                        _proxy.Config[zone]["Visible"] = true;
                    if ((bool)_proxy.Config[zone]["Visible"])
                    {
                        foreach (VKey key in zone)
                        {
                            keyRenderer = new KeyRenderer(key);
                            // Appearance is applied before the control joins the panel. _keys.Add
                            // throws if the same key appears in more than one zone.
                            Render(keyRenderer, key.Current.CurrentLayout);
                            this.Controls.Add(keyRenderer);
                            _keys.Add(key, keyRenderer);
                        }
                    }
                }
                // The new renderers are built at layout size, so this scales them to the panel's
                // current client size.
                ForceResize();
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// Update a Single Key
        /// </summary>
        /// <param name="k">key that you want to update</param>
        internal void UpdateKey(VKey k)
        {
            // Throws KeyNotFoundException for a key that ComputeContext did not render, such as
            // one in a hidden zone.
            KeyRenderer keyRenderer = _keys[k];
            Render(keyRenderer, k.Current.CurrentLayout);
            keyRenderer.UpdateKeyInfo();
        }

        /// <summary>
        /// ChangeMode
        /// </summary>
        /// <param name="newMode">mode</param>
        internal void ChangeMode(string newMode)
        {
            // newMode is not used here; every key is re-rendered from its current layout.
            RefreshContext();
        }

        /// <summary>
        /// Reload all keyrenders with the actual context.
        /// </summary>
        internal void RefreshContext()
        {
            // This only re-reads appearance. Keys added to or removed from the keyboard need
            // ComputeContext instead.
            foreach (KeyRenderer keyRenderer in _keys.Values)
            {
               Render(keyRenderer, keyRenderer.Key.Current.CurrentLayout);
               keyRenderer.UpdateKeyInfo();
            }
        }
        #endregion
        #region Drawing Methods
        /// <summary>
        /// Update Highlighted Keys
        /// </summary>
        /// <param name="e">Highlighted keys</param>
        internal void Highliting(HighLightedEventArgs e)
        {
            // A null selection clears every highlight. Otherwise each renderer is highlighted
            // exactly when its key is in the selection, so earlier highlights outside it are
            // removed.
            if (e.SelectedKeys == null)
            {
                foreach (KeyRenderer keyRenderer in _keys.Values)
                    keyRenderer.MouseOut();
            }
            else
            {
                foreach (KeyRenderer keyRenderer in _keys.Values)
                {
                    if (e.SelectedKeys.Contains(keyRenderer.Key))
                        keyRenderer.MouseOver();
                    else
                        keyRenderer.MouseOut();
                }
            }
        }

        /// <summary>
        /// Force the Panel to resize every keys
        /// and images
        /// </summary>
        internal void ForceResize()
        {
            // _basicClientSize must already hold the layout size, set by ComputeContext or
            // KeyboardSizeChanged. For example, an 800x300 panel over a 400x200 layout gives
            // ratios 2 and 1.5, applied separately to width and height.
            _xRatio = (float)ClientSize.Width / (float)_basicClientSize.Width;
            _yRatio = (float)ClientSize.Height / (float)_basicClientSize.Height;
            foreach (KeyRenderer keyRenderer in _keys.Values)
                keyRenderer.ResizeKey(_xRatio , _yRatio);
        }
        #endregion
        #region Rendering Key
        /// <summary>
        /// Parsing
        /// </summary>
        /// <param name="keyRenderer"></param>
        /// <param name="target"></param>
        private void Render(KeyRenderer keyRenderer, Object target)
        {
            // Settings are looked up with FindClosestValue against the target layout. A
            // KeyTransparency of true blanks colors, images and the included picture, and the font
            // is left as it was.
            if (_proxy.Config.FindClosestValue("KeyTransparency", target) != null && (bool)_proxy.Config.FindClosestValue("KeyTransparency", target))
            {
                keyRenderer.KeyDownColor = Color.Transparent;
                keyRenderer.KeyUpColor = Color.Transparent;
                keyRenderer.KeyDownImage = null;
                keyRenderer.KeyUpImage = null;
                keyRenderer.KeyIncludedPictureBox = null;
            }
            else
            {

                keyRenderer.KeyDownImage = _proxy.Config.FindClosestValue("DownImage", target) as Image;
                keyRenderer.KeyUpImage = _proxy.Config.FindClosestValue("UpImage", target) as Image;

                // Text
                keyRenderer.KeyLabelFont = _proxy.Config.FindClosestValue("Font", target) as Font;
                // A missing FontColor falls back to black. A missing Font or image setting, or one
                // of another type, gives null through the as cast.
                if (_proxy.Config.FindClosestValue("FontColor", target) == null)
                    keyRenderer.KeyLabelColor = Color.Black;
                else
                    keyRenderer.KeyLabelColor = (Color)_proxy.Config.FindClosestValue("FontColor", target);
                // The extra picture is built only when image, location and size are all set; if
                // any one is missing, the picture is removed.
                if (_proxy.Config.FindClosestValue("PbIncludedImage", target) != null
                    && _proxy.Config.FindClosestValue("PbIncludedLocation", target) != null
                    && _proxy.Config.FindClosestValue("PbIncludedSize", target) != null)
                {
                    PictureBox Pb = new PictureBox();
                    Pb.Image = _proxy.Config.FindClosestValue("PbIncludedImage", target) as Image;
                    Pb.Location = (Point)_proxy.Config.FindClosestValue("PbIncludedLocation", target);
                    Pb.Size = (Size)_proxy.Config.FindClosestValue("PbIncludedSize", target);
                    keyRenderer.KeyIncludedPictureBox = Pb;
                }
                else
                {

                    keyRenderer.KeyIncludedPictureBox = null;
                }
            }

            // Labels
            if (_proxy.Config.FindClosestValue("ShowLabels", target) == null)
                keyRenderer.KeyLabel.Visible = true;
            else
                keyRenderer.KeyLabel.Visible = (bool)_proxy.Config.FindClosestValue("ShowLabels", target);
            // Labels show unless ShowLabels is set to false. LabelResizable and HoverEffects come
            // from the user settings rather than the layout lookup, and the unboxing casts need
            // both to hold a bool.
            keyRenderer.IsLabelResizable = (bool)_proxy.Config.User["LabelResizable"];

            //Cursor Image
            keyRenderer.Cursor = _proxy.Config.FindClosestValue("DefaultCursor", target) as Cursor;

            //Hover Effects
            keyRenderer.KeyHoverEffects = (bool)_proxy.Config.User["HoverEffects"];
            
        }
        #endregion
        #region Option's method

        /// <summary>
        /// called when keyboard size has changed
        /// it force the resize of the panel according
        /// to the new size of the keyboard
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        internal void KeyboardSizeChanged(int width, int height)
        {
            // Keeps the current scale. A new 500x200 layout at ratios 1.5 and 1 gives a 750x200
            // client size, with fractions truncated.
            _basicClientSize = new Size(width, height);
            ClientSize = new Size((int)(_basicClientSize.Width * _xRatio), (int)(_basicClientSize.Height * _yRatio));
        }

        /// <summary>
        /// Removes highlighting from every key except those the highlighter sent; with no such
        /// list, all keys are cleared.
        /// </summary>
        internal void ClearHighlightedKeyRenderers()
        {
            foreach (KeyRenderer keyRenderer in _keys.Values)
            {
                if (_keysSendByTheHighliter != null)
                {
                    if(!_keysSendByTheHighliter.Contains(keyRenderer.Key))
                            keyRenderer.MouseOut();
                }
                else
                    keyRenderer.MouseOut();
            }
        }

        /// <summary>
        /// Hiding the background just drops the image. Showing it reads BackgroundImage for the
        /// current keyboard's layout, so a current keyboard is required in that case.
        /// </summary>
        internal void SetTransparency(bool isTransparent)
        {
            if (isTransparent)
                BackgroundImage = null;
            else
                BackgroundImage = _proxy.Config.FindClosestValue("BackgroundImage",
                    _proxy.CVKContext.CurrentKeyboard.CurrentLayout) as Image;
           
        }

        /// <summary>
        /// Applies the new default font only to renderers whose layout has no Font of its own, so
        /// per-layout settings keep precedence. The two image methods below follow the same rule.
        /// </summary>
        internal void OnFontChanged(Font font, Color color)
        {
            foreach (KeyRenderer keyRenderer in _keys.Values)
            {
                if (_proxy.Config[keyRenderer.KeyLayout]["Font"] == null)
                {
                    keyRenderer.KeyLabelFont = font;
                    keyRenderer.KeyLabelColor = color;
                }

            }
        }

        internal void OnUpImageChanged(Image im)
        {
            foreach (KeyRenderer keyRenderer in _keys.Values)
            {
                if (_proxy.Config[keyRenderer.KeyLayout]["UpImage"] == null)
                {
                    keyRenderer.KeyUpImage = im;
                }

            }
        }

        internal void OnDownImageChanged(Image im)
        {
            foreach (KeyRenderer keyRenderer in _keys.Values)
            {
                if (_proxy.Config[keyRenderer.KeyLayout]["DownImage"] == null)
                {
                    keyRenderer.KeyDownImage = im;
                }

            }
        }

        /// <summary>
        /// Re-renders every key from the configuration, so transparency and appearance changes
        /// already stored there take effect.
        /// </summary>
        internal void SetKeysTransparent()
        {
            foreach (KeyRenderer kr in _keys.Values)
            {
                Render(kr, kr.Key.Current.CurrentLayout);
            }
        }
        /// <summary>
        /// Write-only: sets hover effects on all current renderers without changing the user
        /// setting that Render reads.
        /// </summary>
        internal bool SetHoverEffectsOnMouseMove
        {
            set
            {
                foreach (KeyRenderer kr in _keys.Values)
                {
                    kr.KeyHoverEffects = value;
                }
            }
        }

        /// <summary>
        /// Shows or hides every label directly without changing ShowLabels, so the next Render
        /// resets labels from the configuration.
        /// </summary>
        internal void SetTransparencyOnLabels(bool show)
        {
            if (show)
            {
                foreach (KeyRenderer keyRenderer in _keys.Values)
                {
                    keyRenderer.KeyLabel.Show();
                }
            }
            else
            {
                foreach (KeyRenderer keyRenderer in _keys.Values)
                {
                    keyRenderer.KeyLabel.Hide();
                }
            }
        }

        /// <summary>
        /// Updates only the first renderer whose KeyLayout equals this layout, then stops.
        /// </summary>
        internal void OnFontChanged(Font font, Color color, VKeyLayout vKeyLayout)
        {
            foreach (KeyRenderer keyRenderer in _keys.Values)
            {
                if (keyRenderer.KeyLayout == vKeyLayout)
                {
                    keyRenderer.KeyLabelColor = color;
                    keyRenderer.KeyLabelFont =  font;
                    break;
                }

            }
        }

        internal void OnUpImageChanged(Image im, VKeyLayout vKeyLayout)
        {
            foreach (KeyRenderer keyRenderer in _keys.Values)
            {
                if (keyRenderer.KeyLayout == vKeyLayout)
                {
                    keyRenderer.KeyUpImage = im;
                    break;
                }

            }
        }

        internal void OnDownImageChanged(Image im, VKeyLayout vKeyLayout)
        {
            foreach (KeyRenderer keyRenderer in _keys.Values)
            {
                if (keyRenderer.KeyLayout == vKeyLayout)
                {
                    keyRenderer.KeyDownImage = im;
                    break;
                }

            }
        }

        /// <summary>
        /// Turning transparency on only clears the key images. Turning it off restores the full
        /// appearance from the configuration through Render.
        /// </summary>
        internal void SetThisKeyTransparent(bool isTransparent, VKeyLayout keyLayout)
        {
            VKey key = keyLayout.VKey;
            KeyRenderer keyRenderer = _keys[key];
            if (isTransparent)
            {
                keyRenderer.KeyDownImage = null;
                keyRenderer.KeyUpImage = null;
            }
            else
                Render(keyRenderer, key.Current.CurrentLayout);
        }

        /// <summary>
        /// Throws KeyNotFoundException if the layout's key has no renderer.
        /// </summary>
        internal void ShowLabelOfThisKey(bool show, VKeyLayout editedVKeyLayout)
        {
            if (show)
                _keys[editedVKeyLayout.VKey].KeyLabel.Show();

            else
                _keys[editedVKeyLayout.VKey].KeyLabel.Hide();
               
        }

        /// <summary>
        /// These per-key overloads index _keys directly, so each affects exactly one renderer and
        /// throws for a key that has none.
        /// </summary>
        internal void OnDownImageChanged(Image img, VActualKeyLayout editedActualKeyLayout)
        {
            _keys[editedActualKeyLayout.VKey].KeyDownImage = img;
        }

        internal void OnUpImageChanged(Image img, VActualKeyLayout editedActualKeyLayout)
        {
            _keys[editedActualKeyLayout.VKey].KeyUpImage = img;
        }

        internal void OnFontChanged(Font font, Color color, VActualKeyLayout editedActualKeyLayout)
        {
            KeyRenderer kr = _keys[editedActualKeyLayout.VKey];
            kr.KeyLabelColor = color;
            kr.KeyLabelFont = font;
        }

        internal void OnIncludedPictureChanged(PictureBox pb, VActualKeyLayout editedActualKeyLayout)
        {
            _keys[editedActualKeyLayout.VKey].KeyIncludedPictureBox = pb;
        }
        #endregion
    }
}
