/*
 * A PictureBox-based control draws one virtual key, placed and sized from the key's layout scaled
 * by separate X and Y ratios. A label filling the key shows the key's up or down text, and an
 * optional child picture box is scaled by the same ratios. Mouse events from the label and the
 * child are re-raised on the control, so pressing pushes the key, releasing releases it (telling
 * whether the pointer is still inside), and hover swaps colors or images. UpdateKeyInfo is the
 * central refresh: it recomputes bounds, syncs visibility and label text, and optionally refits
 * the label font through static caches shared by every instance. Methods that touch the UI
 * re-enter themselves on the control's thread with Invoke.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using PRIVOLIA.Kernel;

namespace PRIVOLIA.GraphicBasic
{
    /// <summary>
    /// KeyRenderer classes represent a visual instance for a key
    /// </summary>
    public class KeyRenderer : PictureBox
    {
        //Colors
        private static Color CVKDEFAULT_LABEL_COLOR = Color.White;
        /// <summary>
        /// Both default colors are Transparent, so until KeyUpColor or KeyDownColor is set, hover
        /// and press change nothing visible on a key without an image.
        /// </summary>
        private static Color CVKDEFAULT_KEYUP_COLOR = Color.Transparent;
        private static Color CVKDEFAULT_KEYDOWN_COLOR = Color.Transparent;
       
        private const Double LABELSIZE = 0.30; // %
        /// <summary>
        /// Maps a MeasureStringInfo (text, original font, width) to the font GetAdjustedFont chose
        /// for it; being static, it is shared by all keys and grows with each distinct combination.
        /// </summary>
        private static Hashtable _getAdjustedFontMemoized = new Hashtable();
        /// <summary>
        /// Maps a font to one stored clone of it, so that equal fonts found by different searches
        /// resolve to the same instance; lookup relies on Font's value equality.
        /// </summary>
        private static Hashtable _fonts = new Hashtable();
        /// <summary>
        /// Taken from this control's window handle and used only to measure label text when
        /// refitting the font; released in Dispose.
        /// </summary>
        private Graphics _ownGraphic;

        /// <summary>
        /// While true, mouse down and up neither push nor release the key, but the mouse events are
        /// still raised to subscribers.
        /// </summary>
        private bool _editMode = false;
        /// <summary>
        /// When true, entering or moving over the key shows the over look and leaving shows the out
        /// look.
        /// </summary>
        private bool _keyHoverEffects = false;
        /// <summary>
        /// When true, UpdateKeyInfo refits the label font to the key's current size.
        /// </summary>
        private bool _labelResizable = false;
        
        private Label _keyLabel = null;

        private Font _keyLabelFont = null;
        private Color _keyLabelColor;
        private VKey _key;
        private Image _keyUpImage;
        private Image _keyDownImage;
        /// <summary>
        /// Recorded by SetDefaultClientArea and applied by RestoreDefault; resizing never changes
        /// these.
        /// </summary>
        private Size _defaultSize;
        private Point _defaultLocation;
        private Color _keyNormalColor;
        private Color _keyOverColor;

        //-----Resizing measures-----
        private float _initialRatio;
        /// <summary>
        /// Absolute scale factors applied to the unscaled layout coordinates; they start at the
        /// constructor's ratio and change only through ResizeKey.
        /// </summary>
        private float _XcurrentResizingRatio;
        private float _YcurrentResizingRatio;
        /// <summary>
        /// Screen position of the last mouse-down that happened outside edit mode.
        /// </summary>
        private Point _mouseDownScreen;

        /// <summary>
        /// Child picture box owned by this key; the basic size and location below are its unscaled
        /// values, reapplied with the current ratios on every size change.
        /// </summary>
        private PictureBox _keyIncludedPictureBox = null;
        private Size _keyIncludedPictureBoxBasicSize;
        private Point _keyIncludedPictureBoxBasicLocation;
      
        /// <summary>
        /// Construct a KeyRenderer
        /// </summary>
        /// <param name="key"></param>
        public KeyRenderer(VKey key):this(key, 1f)
        {
        }

        /// <summary>
        /// Construct a KeyRenderer with a ratio applied to its default size and original location
        /// </summary>
        /// <param name="key"></param>
        /// <param name="ratio"></param>
        public KeyRenderer(VKey key, float ratio)
        {
            base.SetStyle(ControlStyles.UserPaint | 
                ControlStyles.SupportsTransparentBackColor | 
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true);

            _key = key;

            _initialRatio = ratio;
            _XcurrentResizingRatio = _initialRatio;
            _YcurrentResizingRatio = _initialRatio;

            _keyNormalColor = CVKDEFAULT_KEYUP_COLOR;
            _keyOverColor = CVKDEFAULT_KEYDOWN_COLOR;

            _keyLabelColor = CVKDEFAULT_LABEL_COLOR;
            
            // Height here is the control's height before UpdateKeyInfo has sized it, so this
            // starting font does not follow the layout size; the integer division drops any
            // remainder, and the font is in pixels.
            _keyLabelFont = new Font(new FontFamily("Arial"), Height / 5, GraphicsUnit.Pixel);
            
            _keyLabel = new Label();
            _keyLabel.BackColor = Color.Transparent;
            _keyLabel.TextAlign = ContentAlignment.MiddleCenter;
           
            // The label is docked to fill the key and therefore receives the mouse instead of the
            // key; each handler re-raises its event on the key itself.
            _keyLabel.MouseUp += new MouseEventHandler(OnLabelMouseUp);
            _keyLabel.MouseDown += new MouseEventHandler(OnlabelMouseDown);
            _keyLabel.MouseMove += new MouseEventHandler(OnLabelMouseMove);
            _keyLabel.Click += new EventHandler(OnLabelClick);
            _keyLabel.MouseEnter += new EventHandler(OnLabelMouseEnter);
            _keyLabel.MouseLeave += new EventHandler(OnLabelMouseLeave);  

            _keyLabel.ForeColor = _keyLabelColor;
            _keyLabel.Font = _keyLabelFont;

            //1 label per button
            _keyLabel.Size = Size;
            _keyLabel.Dock = DockStyle.Fill;
            _keyLabel.Location = new Point(0, 0);

            // Makes an '&' in a key label appear literally instead of marking an access key.
            _keyLabel.UseMnemonic = false;
            // SetImageOut and SetImageOver treat a null Image as color mode and change BackColor;
            // setting KeyUpImage switches to image mode.
            Image = null;
                      
            Controls.Add(_keyLabel);

            BorderStyle = BorderStyle.None;
            SizeMode = PictureBoxSizeMode.StretchImage;
            // Visibility comes from key.Current.CurrentLayout, whereas geometry in UpdateKeyInfo
            // comes from key.CurrentLayout.
            Visible = key.Current.CurrentLayout.Visible;

            this.UpdateKeyInfo();
            // Reading Handle creates the window handle if needed; UpdateKeyInfo runs before this
            // without needing the Graphics, because label resizing is still off during
            // construction.
            _ownGraphic = Graphics.FromHwnd(this.Handle);
        }

        #region Properties
        
        public bool EditMode
        {
            get
            {
                return _editMode;
            }
            set
            {
                _editMode = value;
            }
        }

        /// <summary>
        /// Stays at (0,0) until the first mouse-down outside edit mode.
        /// </summary>
        public Point MouseDownScreenPoint
        {
            get
            {
                return _mouseDownScreen;
            }
        }

        public bool KeyHoverEffects
        {
            get
            {
                return _keyHoverEffects;
            }
            set
            {
                _keyHoverEffects = value;
            }
        }

        public bool IsLabelResizable
        {
            get
            {
                return _labelResizable;
            }
            set
            {
                _labelResizable = value;
            }
        }

        /// <summary>
        /// Setting this only stores the value; it rescales nothing, since the current ratios change
        /// only through ResizeKey.
        /// </summary>
        public float InitialRatio 
        {
            get
            {
                return _initialRatio;
            }
            set
            {
                _initialRatio = value;
            }
        }

        public float XRatio
        {
            get
            {
                return _XcurrentResizingRatio;
            }
        }

        public float YRatio
        {
            get
            {
                return _YcurrentResizingRatio;
            }
        }
        
        /// <summary>
        /// The setter applies the color at once, even while an image is shown.
        /// </summary>
        public Color KeyUpColor
        {
            get
            {
                return _keyNormalColor;
            }

            set
            {
                _keyNormalColor = value;
                this.BackColor = _keyNormalColor;
            }
        }

        /// <summary>
        /// Only stored; SetImageOver applies it when the key is in color mode.
        /// </summary>
        public Color KeyDownColor
        {
            get
            {
                return _keyOverColor;
            }
            set
            {
                _keyOverColor = value;
            }
        }

        /// <summary>
        /// Assigning shows the image at once; assigning null returns the key to color mode.
        /// </summary>
        public Image KeyUpImage
        {
            get
            {
                return _keyUpImage;
            }
            set
            {
                _keyUpImage = value;
                Image = _keyUpImage;
            }
        }

        /// <summary>
        /// Only stored; SetImageOver shows it while the key is in image mode.
        /// </summary>
        public Image KeyDownImage
        {
            get
            {
                return _keyDownImage;
            }
            set
            {
                _keyDownImage = value;
            }
        }

        /// <summary>
        /// The assigned PictureBox is not added itself: its Image, Size and Location are copied
        /// into a new box the key owns, and any previous box is unhooked, removed and disposed
        /// first. Assigning null only removes the current one.
        /// </summary>
        public PictureBox KeyIncludedPictureBox
        {
            get
            {
                return _keyIncludedPictureBox;
            }
            set
            {
                if (_keyIncludedPictureBox != null)
                {
                    // Removing through new delegate instances works because delegates compare
                    // equal when target and method match.
                    _keyIncludedPictureBox.MouseDown -= new MouseEventHandler(OnIncludedPictureBoxMouseDown);
                    _keyIncludedPictureBox.MouseUp -= new MouseEventHandler(OnIncludedPictureBoxMouseUp);
                    _keyIncludedPictureBox.MouseMove -= new MouseEventHandler(OnIncludedPictureBoxMouseMove);
                    _keyIncludedPictureBox.MouseEnter -= new EventHandler(OnIncludedPictureBoxMouseEnter);
                    _keyIncludedPictureBox.MouseLeave -= new EventHandler(OnIncludedPictureBoxMouseLeave);

                    this.Controls.Remove(_keyIncludedPictureBox);
                    _keyIncludedPictureBox.Dispose();
                    _keyIncludedPictureBox = null;
                }

                if (value != null)
                {
                    _keyIncludedPictureBox = new PictureBox();
                    _keyIncludedPictureBox.Image = value.Image;

                    _keyIncludedPictureBoxBasicSize = value.Size;
                    _keyIncludedPictureBoxBasicLocation = value.Location;

                    // Scaled with the current ratios and truncated, e.g. a 20x10 box at (4,2) with
                    // ratios 1.5 and 2 becomes 30x20 at (6,4).
                    _keyIncludedPictureBox.Size = new Size((int)(value.Width * _XcurrentResizingRatio), (int)(value.Height * _YcurrentResizingRatio));
                    _keyIncludedPictureBox.Location = new Point((int)(value.Location.X * _XcurrentResizingRatio), (int)(value.Location.Y * _YcurrentResizingRatio));

                    _keyIncludedPictureBox.MouseDown += new MouseEventHandler(OnIncludedPictureBoxMouseDown);
                    _keyIncludedPictureBox.MouseUp += new MouseEventHandler(OnIncludedPictureBoxMouseUp);
                    _keyIncludedPictureBox.MouseMove += new MouseEventHandler(OnIncludedPictureBoxMouseMove);
                    _keyIncludedPictureBox.MouseEnter += new EventHandler(OnIncludedPictureBoxMouseEnter);
                    _keyIncludedPictureBox.MouseLeave += new EventHandler(OnIncludedPictureBoxMouseLeave);
                    _keyIncludedPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;

                    this.Controls.Add(_keyIncludedPictureBox);

                    //enable multiple picturebox+ label on a button
                    _keyIncludedPictureBox.BringToFront();
                }

            }
        }

        public Label KeyLabel
        {
            get
            {
                return _keyLabel;
            }
        }

        public Color KeyLabelColor
        {
            get
            {
                return _keyLabelColor;
            }
            set
            {
                _keyLabelColor = value;
                _keyLabel.ForeColor = _keyLabelColor;
            }
        }

        /// <summary>
        /// Assigning null stores null, but the label keeps showing its previous font.
        /// </summary>
        public Font KeyLabelFont
        {
            get
            {
                return _keyLabelFont;
            }
            set
            {
                _keyLabelFont = value;
                if (value != null)
                {
                    _keyLabel.Font = value;
                }
            }
        }

        public VKey Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

        /// <summary>
        /// Location is in the parent's coordinates, while the size is the client size.
        /// </summary>
        public Rectangle KeyArea
        {
            get
            {
                return new Rectangle(this.Location.X, this.Location.Y, ClientSize.Width, ClientSize.Height);
            }
        }

        /// <summary>
        /// Source of the unscaled X, Y, W and H used by UpdateKeyInfo.
        /// </summary>
        public VKeyLayout KeyLayout
        {
            get
            {
                return _key.CurrentLayout;
            }
        }
        #endregion

        #region Custom Methods

        /// <summary>
        /// Tests a point in key-local coordinates with inclusive edges, so with Width 40, X = 40
        /// counts as inside and X = 41 does not; OnMouseUp uses it to tell Release whether the
        /// button went up over the key.
        /// </summary>
        public bool Contains(Point pt)
        {
            return (pt.X <= this.Width && pt.Y <= this.Height && pt.X >= 0 && pt.Y >= 0);
        }

        public void SetDefaultClientArea(Point point, Size size)
        {
            _defaultLocation = point;
            _defaultSize = size;
        }

        /// <summary>
        /// Restores only bounds, not ratios; the next UpdateKeyInfo places the key from the layout
        /// again.
        /// </summary>
        public void RestoreDefault()
        {
            this.Location = _defaultLocation;
            this.Size = _defaultSize;
        }

        public void MouseOut()
        {
            SetImageOut();
        }

        /// <summary>
        /// isUpLabel chooses between the key's UpLabel and DownLabel texts.
        /// </summary>
        public void UpdateLabel(Boolean isUpLabel, String mode)
        {
            if (_keyLabel != null)
            {
                SafeSetLabel(isUpLabel, mode);
            }
        }

        /// <summary>
        /// A visible key always gets its up label; a hidden key keeps whatever text it had and
        /// returns false.
        /// </summary>
        public bool UpdateData(String mode)
        {
            if (Key.Current.CurrentLayout.Visible)
            {
                Visible = true;
                UpdateLabel(true, mode);
                return true;
            }
            
            Visible = false;
            return false;
        }

        /// <summary>
        /// Sets the label text on the control's own thread
        /// </summary>
        private void SafeSetLabel(Boolean isUpLabel, String mode)
        {
            // Invoke blocks until the UI thread has run the same call, which then takes the branch
            // below.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate() { SafeSetLabel(isUpLabel, mode); });
                return;
            }

            if (isUpLabel)
            {
                _keyLabel.Text = _key.Current.UpLabel;
            }
            else
            {
                _keyLabel.Text = _key.Current.DownLabel;
            }
        }

        public void MouseOver()
        {
            SetImageOver();
        }

        private void SetImageOut()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate() { SetImageOut(); });
                return;
            }

            // A null Image means color mode, so the up color is restored; otherwise the up image
            // is put back.
            if (Image == null)
            {
                BackColor = _keyNormalColor;
            }
            else
            {
                Image = _keyUpImage;
            }
        }

        private void SetImageOver()
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate() { SetImageOver(); });
                return;
            }

            // Without a down image the up image stays, rather than leaving the key blank.
            if (Image == null)
            {
                // Color mode: the over color is applied as the background.
                BackColor = _keyOverColor;
            }
            else if (_keyDownImage != null)
            {
                Image = _keyDownImage;
            }
        }

        /// <summary>
        /// The ratios are absolute, not cumulative: calling ResizeKey(2, 2) twice gives the same
        /// size as calling it once.
        /// </summary>
        public void ResizeKey(float XRatio, float YRatio)
        {
            _XcurrentResizingRatio = XRatio;
            _YcurrentResizingRatio = YRatio;

            this.UpdateKeyInfo();
        }

        public void UpdateKeyInfo()
        {
            // E.g. layout X 10, Y 20, W 50, H 40 with ratios 1.5 and 1.2 gives x 15, y 24, width
            // 75, height 48, each truncated toward zero.
            int x = (int)(KeyLayout.X * _XcurrentResizingRatio),
                y = (int)(KeyLayout.Y * _YcurrentResizingRatio),
                width = (int)(KeyLayout.W * _XcurrentResizingRatio),
                height = (int)(KeyLayout.H * _YcurrentResizingRatio);

            // Setting Size triggers OnSizeChanged, which rescales the child picture box with the
            // ratios just stored.
            this.Size = new Size( width, height );
            this.Location = new Point( x, y );

            // The label text and visibility are refreshed only when the key has a context with a
            // current keyboard; the mode is passed as its string form.
            if ((Key != null) && (Key.CVKContext != null) 
                && (Key.CVKContext.CurrentKeyboard != null))
            {
                UpdateData(Key.CVKContext.CurrentKeyboard.CurrentMode.ToString());
            }

            if (IsLabelResizable)
            {
                // Font sizes from Height/2 down to Height/4 are tried against Width minus 5, and
                // GetAdjustedFont subtracts 5 again: for a 75x48 key, sizes 24 to 12 are tried and
                // the text must measure under 65 px after rounding. With smallestOnFail false, the
                // current font is kept when nothing fits.
                KeyLabelFont = GetAdjustedFont(_ownGraphic, _keyLabel.Text,
                                        _keyLabelFont, this.Width - 5,
                                        this.Height / 2,
                                        this.Height / 4,
                                        false);
            }
        }

        #region Graphics Methods Implementation

        /// <summary>
        /// Value-equality key for the memo cache; maxFontSize, minFontSize and smallestOnFail are
        /// not part of it, so calls differing only in those share one cached result.
        /// </summary>
        private class MeasureStringInfo
        {
            public string Text { get; set; }
            public Font OriginalFont { get; set; }
            public int Width { get; set; }

            public override bool Equals(object obj)
            {
                MeasureStringInfo m2 = obj as MeasureStringInfo;
                if (m2 == null)
                    return false;

                return this.Text.Equals(m2.Text) &&
                        this.OriginalFont.Equals(m2.OriginalFont) &&
                        this.Width.Equals(m2.Width);
            }

            public override int GetHashCode()
            {
                return Text.GetHashCode() ^
                    OriginalFont.GetHashCode() ^
                    Width.GetHashCode();
            }
        }
        
        /// <summary>
        /// Returns an adjusted version of a font to draw on graphics within a certain width.
        /// </summary>
        /// <param name="g">Graphics object to draw on.</param>
        /// <param name="text">Text that will be drawn.</param>
        /// <param name="originalFont">Ideal font to draw the text on the graphics object.</param>
        /// <param name="width">Maximum width of the text.</param>
        /// <param name="maxFontSize">Largest font size to try.</param>
        /// <param name="minFontSize">Smallest font size to try.</param>
        /// <param name="smallestOnFail">A value that when true, will return the smallest font when 
        /// the text specified does not fit in the desired width.</param>
        /// <returns>A font, adjusted to match the width of the graphics given.</returns>
        public static Font GetAdjustedFont(Graphics g,
            String text,
            Font originalFont,
            int width,
            int maxFontSize,
            int minFontSize,
            bool smallestOnFail)
        {
            // Finds the result in the memo cache, or else tries sizes from maxFontSize downward
            // and keeps the first whose measured width fits; if maxFontSize is below minFontSize,
            // no size is tried.
            MeasureStringInfo test = new MeasureStringInfo()
            {
                Text = text,
                OriginalFont = originalFont,
                Width = width
            };

            // Hashtable returns null for a missing key, so a miss falls through to the search.
            Font cachedFont = _getAdjustedFontMemoized[test] as Font;
            if (cachedFont != null)
                return cachedFont;
 
            Font stored = null;

            for (int adjustedSize = maxFontSize; adjustedSize >= minFontSize; adjustedSize--)
            {
                // Font rejects a size of 0, so 0 is raised to 1. Fonts built this way use points,
                // whereas the constructor's label font uses pixels.
                using (Font testFont = new Font(originalFont.Name, (adjustedSize == 0) ? 1 : adjustedSize, originalFont.Style))
                {
                    // Test the string with the new size

                    SizeF adjustedSizeNew = g.MeasureString(text, testFont);

                    // Convert.ToInt32 rounds to the nearest integer, e.g. a width of 70 and a
                    // measured 64.4 gives 65 > 64, which fits.
                    if (width - 5 > Convert.ToInt32(adjustedSizeNew.Width))
                    {
                        // The test font is disposed when the using block ends, so a stored clone
                        // is returned instead.
                        stored = FindOrCreateStoredFont(testFont);
                        break;
                    }
                }
            }

            // If you get here there was no fontsize that worked
            if (stored == null)
            {
                if (smallestOnFail)
                {
                    // Unlike the loop, this path applies no guard against a size of 0.
                    using (Font testFont = new Font(originalFont.Name, minFontSize, originalFont.Style))
                    {
                        stored = FindOrCreateStoredFont(testFont);
                    }
                }
                else
                {
                    // The original font is returned unchanged and memoized below like any other
                    // result.
                    stored = originalFont;
                }
            }
            // Results are cached even when nothing fit, so later identical calls skip all
            // measuring.
            _getAdjustedFontMemoized[test] = stored;

            return stored;
        }
       
        /// <summary>
        /// Method to find stored instances of the same font on a global cache.
        /// </summary>
        /// <param name="f">Font to analyze.</param>
        /// <returns>Returns a stored instace of the font analyzed.</returns>
        private static Font FindOrCreateStoredFont(Font f)
        {
            // Font equality compares the font's attributes, so any equal font finds the stored
            // clone.
            object cachedFont = _fonts[f];

            if (cachedFont == null)
            {
                // Cloning keeps the cached font independent of the caller's instance, which may be
                // disposed.
                Font f2 = (Font)f.Clone();
                _fonts[f2] = f2;

                return f2;
            }
            else
            {
                return (Font)cachedFont;
            }
        }

        #endregion

        #endregion

        #region Event Handlers

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the Graphics taken from the window handle in the constructor.
            if (disposing && _ownGraphic != null)
            {
                _ownGraphic.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Child controls cover the key, so their events are re-raised here. The label fills the
        /// key, so its e.Location is already relative to the key.
        /// </summary>
        private void OnlabelMouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        private void OnLabelMouseUp(object sender, MouseEventArgs e)
        {
            
            OnMouseUp(e);
        }

        private void OnLabelMouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(e);
        }

        /// <summary>
        /// A click on the label counts as a click on the key.
        /// </summary>
        private void OnLabelClick(object sender, EventArgs e)
        {
            this.OnClick(e);
        }
     
        /// <summary>
        /// Entering or leaving the child picture box re-raises enter or leave on the key, so hover
        /// looks follow the child as well.
        /// </summary>
        private void OnIncludedPictureBoxMouseLeave(object sender, EventArgs e)
        {
            this.OnMouseLeave(e);
        }

        private void OnIncludedPictureBoxMouseEnter(object sender, EventArgs e)
        {
            this.OnMouseEnter(e);
        }
        
        /// <summary>
        /// Unlike up and down, move coordinates are passed through unchanged, so key MouseMove
        /// subscribers receive child-relative positions from here.
        /// </summary>
        private void OnIncludedPictureBoxMouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        // The picture box's location is added, so that e.Location is relative to the key.
        private void OnIncludedPictureBoxMouseUp(object sender, MouseEventArgs e)
        {
            // E.g. a child at (6,4) clicked at (3,2) reports (9,6) to the key.
            this.OnMouseUp(new MouseEventArgs(e.Button, e.Clicks, e.X + _keyIncludedPictureBox.Left, e.Y + _keyIncludedPictureBox.Top, e.Delta));
        }

        private void OnIncludedPictureBoxMouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + _keyIncludedPictureBox.Left, e.Y + _keyIncludedPictureBox.Top, e.Delta));
        }
        
        private void OnLabelMouseEnter(object sender, EventArgs e)
        {
            this.OnMouseEnter(e);
        }

        private void OnLabelMouseLeave(object sender, EventArgs e)
        {
            this.OnMouseLeave(e);
        }

        /// <summary>
        /// Any key property change triggers a full refresh of bounds, label and font.
        /// </summary>
        private void OnKeyPropertyChanged(object sender, VKeyPropertyEventArgs e)
        {
            UpdateKeyInfo();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            //Update the included picturebox

            if (_keyIncludedPictureBox != null)
            {
                // Recomputed from the unscaled values each time, so truncation errors do not pile
                // up across resizes.
                int x = (int)(_keyIncludedPictureBoxBasicLocation.X * _XcurrentResizingRatio),
                    y = (int)(_keyIncludedPictureBoxBasicLocation.Y * _YcurrentResizingRatio),
                    width = (int)(_keyIncludedPictureBoxBasicSize.Width * _XcurrentResizingRatio),
                    height = (int)(_keyIncludedPictureBoxBasicSize.Height * _YcurrentResizingRatio);

                this._keyIncludedPictureBox.Size = new Size(width, height);
                this._keyIncludedPictureBox.Location = new Point(x, y);
            }

            // The child is repositioned before SizeChanged is raised, so subscribers see it
            // already in place.
            base.OnSizeChanged(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Hover is not blocked by edit mode; only push and release are.
            if (_keyHoverEffects)
            {
                MouseOver();
            }
            
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (_keyHoverEffects)
            {
                MouseOut();
            }
            
            base.OnMouseLeave(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if ( ! _editMode )
            {
                // The out look is restored before Release, and Contains reports whether the
                // pointer was still over the key.
                MouseOut();
                Key.Release(Contains(e.Location));
            }

            base.OnMouseUp(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if ( ! _editMode )
            {
                // Shows the pressed look, pushes the key, and records the screen point; in edit
                // mode none of this happens, but the base call still raises MouseDown.
                MouseOver();
                Key.Push();

                _mouseDownScreen = PointToScreen(e.Location);
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_keyHoverEffects)
            {
                // Every move reapplies the over look, so moving the pointer after a release
                // restores it.
                MouseOver();
            }
            base.OnMouseMove(e);
        }
        #endregion
    }
}
