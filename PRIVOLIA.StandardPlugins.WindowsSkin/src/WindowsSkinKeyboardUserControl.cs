/*
 * Lets the user edit the skin settings of one keyboard layout for a WindowsSkinPlugin reached
 * through a live-edited plugin proxy. The constructor stores the proxy and layout, builds the
 * controls, fills them from the configuration, and only then attaches the event handlers. Each
 * handler writes the new value into the layout's own section of the proxy's Config. It then pushes
 * the value to the plugin instance only when the proxy is running and the edited layout is the
 * keyboard's current one. Reads use FindClosestValue, while writes always go to Config[layout].
 */
using System;
using System.Windows.Forms;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using System.Drawing;

namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    /// <summary>
    /// Interface that allow user to personalize the plugin
    /// </summary>
    internal partial class WindowsSkinKeyboardUserControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Supplies the configuration store, the running flag, the plugin instance and the context
        /// used to find the current layout.
        /// </summary>
        private ICVKLiveEditedPluginProxy _editedProxy;
        /// <summary>
        /// Key into Config for every write, and compared with the current layout to decide whether
        /// changes apply live.
        /// </summary>
        private VKeyboardLayout _editedVKeyboardLayout;

        #endregion

        /// <summary>
        /// Both references are assigned before InitializeComponentData runs, because it reads
        /// EditedPlugin and Config through them.
        /// </summary>
        public WindowsSkinKeyboardUserControl(ICVKLiveEditedPluginProxy EditedProxy, VKeyboardLayout EditedVKeyboardLayout)
        {
            //References affectation

            _editedVKeyboardLayout = EditedVKeyboardLayout;
            _editedProxy = EditedProxy;

            // Creates the controls from the designer code, so it must come before
            // InitializeComponentData sets their values.
            InitializeComponent();
            // Runs before any handler is attached, so the Checked values it sets raise no handler
            // that would write them back to Config or push them to the plugin.
            InitializeComponentData();

            //Eventhandlers affectation

            DownImagePictureBox.Click += VkeyboardLayoutDownImagePictureBox_Click;
            UpImagePictureBox.Click += VkeyboardLayoutUpImagePictureBox_Click;
            OpenFDButton.Click += VkeyboardLayoutOpenFDButtonClick;
            BackgroundPictureBox.Click += VkeyboardLayoutBackgroundPictureBox_Click;
            ImageTransparencyCheckBox.CheckedChanged += ImageTransparencyCheckBox_CheckedChanged;
            IsTransparencyCheckBox.CheckedChanged += IsTransparencyCheckBox_CheckedChanged;
            ShowBordersCheckBox.CheckedChanged += ShowBordersCheckBox_CheckedChanged;
            ShowLabelsCheckbox.CheckedChanged += ShowLabelsCheckbox_CheckedChanged;
            pbFirstBorderColor.Click += OnpbFirstBorderColor_Click;
            pbSecondBorderColor.Click += OnpbSecondBorderColor_Click;
        }

        #region Properties

        /// <summary>
        /// Compares the keyboard's current layout with the edited one using ==. When this is false,
        /// edits change only the stored configuration, not the running keyboard.
        /// </summary>
        private Boolean IsCurrentLayout
        {
            get
            {
                return _editedProxy.PRIVOLIAContext.CurrentKeyboard.CurrentLayout == _editedVKeyboardLayout;
            }
        }

        /// <summary>
        /// Casts the proxy's instance each time it is read, so a non-WindowsSkinPlugin instance
        /// makes every caller throw InvalidCastException.
        /// </summary>
        private WindowsSkinPlugin EditedPlugin
        {
            get
            {
                return (WindowsSkinPlugin)_editedProxy.Instance;
            }
        }

        #endregion

        #region Methods

        private void IsTransparencyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            _editedProxy.Config[_editedVKeyboardLayout]["IsTransparency"] = IsTransparencyCheckBox.Checked;

            // Both conditions are needed for a live update; otherwise the stored value takes
            // effect only when the plugin next reads it.
            if (IsCurrentLayout && _editedProxy.IsRunning)
            {
                EditedPlugin.SetTransparency(IsTransparencyCheckBox.Checked);
            }
        }

        private void ImageTransparencyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            _editedProxy.Config[_editedVKeyboardLayout]["KeyTransparency"] = ImageTransparencyCheckBox.Checked;

            if (IsCurrentLayout && _editedProxy.IsRunning)
            {
                EditedPlugin.SetTransparencyKeys();
            }
        }

        private void VkeyboardLayoutDownImagePictureBox_Click(object sender, EventArgs e)
        {
            // On cancel nothing changes. On OK, the same Image object is stored in Config, shown
            // in the picture box and, when live, handed to the plugin.
            if (PicDialog.ShowDialog() == DialogResult.OK)
            {
                Image modifiedImage;
                // A file that is not an image is ignored, as a cancelled dialog is.
                try { modifiedImage = Image.FromFile(PicDialog.FileName); }
                catch (OutOfMemoryException) { return; }
                _editedProxy.Config[_editedVKeyboardLayout]["DownImage"] = DownImagePictureBox.Image = modifiedImage;

                if (IsCurrentLayout && _editedProxy.IsRunning)
                {
                    EditedPlugin.SetDownImage(modifiedImage);
                }
            }
        }

        private void VkeyboardLayoutBackgroundPictureBox_Click(object sender, EventArgs e)
        {
            if (PicDialog.ShowDialog() == DialogResult.OK)
            {
                Image modifiedImage;
                // A file that is not an image is ignored, as a cancelled dialog is.
                try { modifiedImage = Image.FromFile(PicDialog.FileName); }
                catch (OutOfMemoryException) { return; }
                _editedProxy.Config[_editedVKeyboardLayout]["BackgroundImage"] = BackgroundPictureBox.Image = modifiedImage;

                if (IsCurrentLayout && _editedProxy.IsRunning)
                {
                    EditedPlugin.SetBackgroundImage(modifiedImage);
                }
            }
        }

        private void VkeyboardLayoutUpImagePictureBox_Click(object sender, EventArgs e)
        {
            if (PicDialog.ShowDialog() == DialogResult.OK)
            {
                Image modifiedImage;
                // A file that is not an image is ignored, as a cancelled dialog is.
                try { modifiedImage = Image.FromFile(PicDialog.FileName); }
                catch (OutOfMemoryException) { return; }
                _editedProxy.Config[_editedVKeyboardLayout]["UpImage"] = UpImagePictureBox.Image = modifiedImage;

                if (IsCurrentLayout && _editedProxy.IsRunning)
                {
                    EditedPlugin.SetUpImage(modifiedImage);
                }
            }
        }

        /// <summary>
        /// Opens the font dialog preset with the closest stored Font and FontColor. `as Font`
        /// yields null for a non-Font value. The Color cast needs FontColor to resolve to a Color,
        /// since only ArgumentException is caught below.
        /// </summary>
        private void VkeyboardLayoutOpenFDButtonClick(object sender, EventArgs e)
        {
            try
            {
                FDialog.Font = _editedProxy.Config.FindClosestValue("Font", _editedVKeyboardLayout) as Font;
                FDialog.Color = (Color)_editedProxy.Config.FindClosestValue("FontColor", _editedVKeyboardLayout);

                // A cancelled dialog leaves the preview, Config and plugin untouched.
                if (FDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // Gives the read-only preview a contrasting background: choosing white text sets a
                // black backdrop, and any other colour gets white.
                if (FDialog.Color == Color.White)
                {
                    TypeFont.BackColor = Color.Black;
                }
                else
                {
                    TypeFont.BackColor = Color.White;
                }

                TypeFont.ForeColor = FDialog.Color;
                TypeFont.Font = FDialog.Font;
                TypeFont.ReadOnly = true;

                // Font and colour are stored as two separate keys, both read back by
                // InitializeComponentData and by this method.
                _editedProxy.Config[_editedVKeyboardLayout]["Font"] = FDialog.Font;
                _editedProxy.Config[_editedVKeyboardLayout]["FontColor"] = FDialog.Color;

                if (IsCurrentLayout && _editedProxy.IsRunning)
                {
                    EditedPlugin.SetFont(FDialog.Font, FDialog.Color);
                }
            }
            catch (ArgumentException) // In case of the selected font is not installed
            {
            }
        }

        /// <summary>
        /// The border colour pickers and their labels are usable only while borders are shown.
        /// InitializeComponentData sets the same enabled state at load.
        /// </summary>
        private void ShowBordersCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            var enable = ShowBordersCheckBox.Checked;

            pbFirstBorderColor.Enabled = enable;
            pbSecondBorderColor.Enabled = enable;
            lblInnerBorderColor.Enabled = enable;
            lblOutterBorderColor.Enabled = enable;

            _editedProxy.Config[_editedVKeyboardLayout]["ShowBorder"] = enable;

            if (_editedProxy.IsRunning && IsCurrentLayout)
            {
                EditedPlugin.ShowBorders(enable);
            }
        }

        /// <summary>
        /// Label font controls follow the checkbox in the same way as in InitializeComponentData.
        /// The live update assigns the checkbox state to the plugin's SetTransparencyOnLabels
        /// property.
        /// </summary>
        private void ShowLabelsCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            var enable = ShowLabelsCheckbox.Checked;

            LabelResizableCheckbox.Enabled = enable;
            OpenFDButton.Enabled = enable;
            TypeFont.Enabled = enable;
            _editedProxy.Config[_editedVKeyboardLayout]["ShowLabels"] = ShowLabelsCheckbox.Checked;

            if (_editedProxy.IsRunning && IsCurrentLayout)
            {
                EditedPlugin.SetTransparencyOnLabels = ShowLabelsCheckbox.Checked;
            }
        }

        private void OnpbFirstBorderColor_Click(object sender, EventArgs e)
        {
            // Reads the layout's own entry, not FindClosestValue, so the cast to Color needs this
            // layout to already hold a Color under this key.
            ColorDialogForBorder.Color = (Color)_editedProxy.Config[_editedVKeyboardLayout]["FirstLayerBorderColor"];

            if (ColorDialogForBorder.ShowDialog() == DialogResult.OK)
            {
                // One chained assignment stores the chosen colour and paints it as the picture box
                // background.
                _editedProxy.Config[_editedVKeyboardLayout]["FirstLayerBorderColor"] = pbFirstBorderColor.BackColor = ColorDialogForBorder.Color;

                if (_editedProxy.IsRunning && IsCurrentLayout)
                {
                    // No colour is passed here. The plugin is only asked to show borders again
                    // using the checkbox's current state.
                    EditedPlugin.ShowBorders(ShowBordersCheckBox.Checked);
                }
            }
        }

        private void OnpbSecondBorderColor_Click(object sender, EventArgs e)
        {
            // Same pattern as the first border colour, using the SecondLayerBorderColor key and
            // its own picture box.
            ColorDialogForBorder.Color = (Color)_editedProxy.Config[_editedVKeyboardLayout]["SecondLayerBorderColor"];

            if (ColorDialogForBorder.ShowDialog() == DialogResult.OK)
            {
                _editedProxy.Config[_editedVKeyboardLayout]["SecondLayerBorderColor"] = pbSecondBorderColor.BackColor = ColorDialogForBorder.Color;

                if (_editedProxy.IsRunning && IsCurrentLayout)
                {
                EditedPlugin.ShowBorders(ShowBordersCheckBox.Checked);
                }
            }
        }

        /// <summary>
        /// Asks the plugin to load the default configuration for the layout first, then reads every
        /// setting with FindClosestValue into the controls.
        /// </summary>
        private void InitializeComponentData()
        {
            EditedPlugin.LoadDefaultKeyboardConfiguration(_editedVKeyboardLayout);

            TypeFont.Font = _editedProxy.Config.FindClosestValue("Font", _editedVKeyboardLayout) as Font;
            TypeFont.ReadOnly = true;
            TypeFont.ForeColor = (Color)_editedProxy.Config.FindClosestValue("FontColor", _editedVKeyboardLayout);

            UpImagePictureBox.Image = _editedProxy.Config.FindClosestValue("UpImage", _editedVKeyboardLayout) as Image;
            DownImagePictureBox.Image = _editedProxy.Config.FindClosestValue("DownImage", _editedVKeyboardLayout) as Image;
            BackgroundPictureBox.Image = _editedProxy.Config.FindClosestValue("BackgroundImage", _editedVKeyboardLayout) as Image;
            // The bool casts need each key to resolve to a boxed bool; a null or other type throws
            // here.
            ImageTransparencyCheckBox.Checked = (bool)_editedProxy.Config.FindClosestValue("KeyTransparency", _editedVKeyboardLayout);
            IsTransparencyCheckBox.Checked = (bool)_editedProxy.Config.FindClosestValue("IsTransparency",_editedVKeyboardLayout);

            var showLabels = (bool)_editedProxy.Config.FindClosestValue("ShowLabels", _editedVKeyboardLayout);
            ShowLabelsCheckbox.Checked = showLabels;
            LabelResizableCheckbox.Enabled = showLabels;
            OpenFDButton.Enabled = showLabels;
            TypeFont.Enabled = showLabels;

            var showBorder = (bool)_editedProxy.Config.FindClosestValue("ShowBorder", _editedVKeyboardLayout);
            ShowBordersCheckBox.Checked = showBorder;
            pbFirstBorderColor.Enabled = showBorder;
            pbSecondBorderColor.Enabled = showBorder;
            lblInnerBorderColor.Enabled = showBorder;
            lblOutterBorderColor.Enabled = showBorder;

            // Border colours are shown as picture box background colours, matching what the colour
            // click handlers write.
            pbFirstBorderColor.BackColor = (Color)_editedProxy.Config.FindClosestValue("FirstLayerBorderColor", _editedVKeyboardLayout);
            pbSecondBorderColor.BackColor = (Color)_editedProxy.Config.FindClosestValue("SecondLayerBorderColor", _editedVKeyboardLayout);
        }

        #endregion
    }
}
