using System;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.GraphicBasic
{
    /// <summary>
    /// Window base with a container panel framed by a two-layer border, and a fading from the
    /// maximum to the minimum opacity.
    /// </summary>
    public class CVKFormBase : Form
    {
        private const int FADING_INTERVAL = 50; // ms

        private Panel _containerPanel;
        private Timer _fadingTimer;
        private int _fadingDuration = 1000;
        private float _maxOpacity = 1f;
        private float _minOpacity = 0f;
        private bool _isAwaken = false;
        private bool _showBorder = true;
        private int _borderWidth = 0;
        private Color _outerLayerBorderColor = Color.White;
        private Color _innerLayerBorderColor = SystemColors.ActiveBorder;

        public CVKFormBase()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            _containerPanel = new Panel();
            _containerPanel.Dock = DockStyle.Fill;
            Controls.Add(_containerPanel);
            _fadingTimer = new Timer();
            _fadingTimer.Interval = FADING_INTERVAL;
            _fadingTimer.Tick += OnFadingTick;
        }

        #region Properties

        /// <summary>
        /// The panel that holds the content, inside the borders.
        /// </summary>
        public Control ContainerPanel
        {
            get { return _containerPanel; }
        }

        /// <summary>
        /// Duration in milliseconds of a fading from the maximum to the minimum opacity.
        /// </summary>
        public int FadingDuration
        {
            get { return _fadingDuration; }
            set { _fadingDuration = value; }
        }

        /// <summary>
        /// Opacity of the awake window.
        /// </summary>
        public float MaxOpacity
        {
            get { return _maxOpacity; }
            set { _maxOpacity = value; }
        }

        /// <summary>
        /// Opacity a fading ends at.
        /// </summary>
        public float MinOpacity
        {
            get { return _minOpacity; }
            set { _minOpacity = value; }
        }

        /// <summary>
        /// False from the beginning of a fading until the next <see cref="WakeUp"/>.
        /// </summary>
        public bool IsAwaken
        {
            get { return _isAwaken; }
        }

        public bool ShowBorder
        {
            get { return _showBorder; }
            set
            {
                _showBorder = value;
                RefreshBorders();
            }
        }

        public int BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; }
        }

        public Color OuterLayerBorderColor
        {
            get { return _outerLayerBorderColor; }
            set { _outerLayerBorderColor = value; }
        }

        public Color InnerLayerBorderColor
        {
            get { return _innerLayerBorderColor; }
            set { _innerLayerBorderColor = value; }
        }

        public FormBorderStyle formBorderStyle
        {
            get { return FormBorderStyle; }
            set { FormBorderStyle = value; }
        }

        /// <summary>
        /// The client size less the borders: the size of the container panel.
        /// </summary>
        public Size SizeWithoutBorder
        {
            get { return ClientSize - Padding.Size; }
            set { ClientSize = value + Padding.Size; }
        }

        /// <summary>
        /// The window takes no input focus, so that typed keys go to the focused window: Windows reads
        /// WS_EX_NOACTIVATE, Mono's X11 driver only WS_DISABLED (the X WM_HINTS input field).
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x08000000; // WS_EX_NOACTIVATE
                if (Type.GetType("Mono.Runtime") != null)
                    cp.Style |= 0x08000000; // WS_DISABLED
                return cp;
            }
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Lays the container panel inside the borders and redraws them.
        /// </summary>
        public void RefreshBorders()
        {
            Padding = new Padding(_showBorder ? _borderWidth : 0);
            Invalidate();
        }

        /// <summary>
        /// Starts lowering the opacity from the maximum to the minimum over the fading duration.
        /// </summary>
        public void BeginFading()
        {
            _isAwaken = false;
            _fadingTimer.Start();
        }

        /// <summary>
        /// Stops any fading and gives the window its maximum opacity.
        /// </summary>
        public void WakeUp()
        {
            _fadingTimer.Stop();
            _isAwaken = true;
            Opacity = _maxOpacity;
        }

        #endregion

        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Derived windows may start fully transparent: a shown window is awake.
            WakeUp();
        }

        private void OnFadingTick(object sender, EventArgs e)
        {
            double step = (_maxOpacity - _minOpacity) * FADING_INTERVAL / _fadingDuration;
            if (Opacity - step <= _minOpacity)
            {
                Opacity = _minOpacity;
                _fadingTimer.Stop();
            }
            else
            {
                Opacity -= step;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_showBorder && _borderWidth > 0)
            {
                // The outer layer takes the outer half of the border, the inner layer the rest.
                Rectangle inner = ClientRectangle;
                inner.Inflate(-_borderWidth / 2, -_borderWidth / 2);
                using (Brush outerBrush = new SolidBrush(_outerLayerBorderColor))
                using (Brush innerBrush = new SolidBrush(_innerLayerBorderColor))
                {
                    e.Graphics.FillRectangle(outerBrush, ClientRectangle);
                    e.Graphics.FillRectangle(innerBrush, inner);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _fadingTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
