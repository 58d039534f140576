/*
 * Edits the Windows skin settings of one virtual key layout: up and down images, key transparency,
 * label visibility, and label font and color. The constructor first fills the controls from the
 * proxy's configuration, then subscribes the handlers, so setting the initial checkbox values
 * raises no handler and writes nothing back. Each handler stores its new value in the
 * configuration entry for the edited layout. It passes the value to the live plugin only when the
 * plugin is running and the edited layout is the current keyboard's current layout.
 */
using System;
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.Kernel;
using System.Drawing;

namespace PRIVOLIA.StandardPlugins.WindowsSkin {
    internal partial class WindowsSkinKeyUserControl : UserControl {
        #region InitialisationInstance

        private ICVKLiveEditedPluginProxy _editedProxy;
        private VKeyLayout _editedVKeyLayout;

        public WindowsSkinKeyUserControl(ICVKLiveEditedPluginProxy editedProxy, VKeyLayout editedVkeyLayout) {
            _editedVKeyLayout = editedVkeyLayout;
            _editedProxy = editedProxy;
            InitializeComponent();
            InitializeComponentData();
            DownImagePictureBox.Click += DownImagePictureBoxClick;
            UpImagePictureBox.Click += UpImagePictureBoxClick;
            OpenFDButton.Click += OpenFDButtonClick;
            ImageTransparencyCheckBox.CheckedChanged += VKeyLayoutTransparencyChecked;
            ShowLabelCheckbox.CheckedChanged += ShowLabelCheckbox_CheckedChanged;
        }

        #endregion

        /// <summary>
        /// True when the edited key belongs to the layout the current keyboard is showing; edits to
        /// other layouts are only stored in the configuration.
        /// </summary>
        private bool IsCurrentLayout {
            get { return (_editedProxy.CVKContext.CurrentKeyboard.CurrentLayout == _editedVKeyLayout.VKeyboardLayout); }
        }

        /// <summary>
        /// The cast throws if the proxy's instance is not a WindowsSkinPlugin; every caller here
        /// first checks IsCurrentLayout and IsRunning.
        /// </summary>
        private WindowsSkinPlugin EditedPlugin {
            get { return (WindowsSkinPlugin) _editedProxy.Instance; }
        }


        private void VKeyLayoutTransparencyChecked(object sender, EventArgs e) {
            _editedProxy.Config[_editedVKeyLayout]["KeyTransparency"] = ImageTransparencyCheckBox.Checked;
            if (IsCurrentLayout && _editedProxy.IsRunning) {
                EditedPlugin.SetThisKeyTransparent(ImageTransparencyCheckBox.Checked, _editedVKeyLayout);
            }
        }

        private void DownImagePictureBoxClick(object sender, EventArgs e) {
            if (PicDialog.ShowDialog() != DialogResult.OK) return;
            Image img;
            // A file that is not an image is ignored, as a cancelled dialog is.
            try { img = Image.FromFile(PicDialog.FileName); }
            catch (OutOfMemoryException) { return; }
            // The chained assignment stores the same loaded Image in the configuration and in the
            // picture box, and the next lines hand it to the plugin too.
            _editedProxy.Config[_editedVKeyLayout]["DownImage"] = DownImagePictureBox.Image = img;
            if (IsCurrentLayout && _editedProxy.IsRunning) {
                EditedPlugin.SetDownImage(img, _editedVKeyLayout);
            }
        }

        private void UpImagePictureBoxClick(object sender, EventArgs e) {
            if (PicDialog.ShowDialog() != DialogResult.OK) return;
            Image img;
            // A file that is not an image is ignored, as a cancelled dialog is.
            try { img = Image.FromFile(PicDialog.FileName); }
            catch (OutOfMemoryException) { return; }
            // Same as the down image, stored under "UpImage" instead.
            _editedProxy.Config[_editedVKeyLayout]["UpImage"] = UpImagePictureBox.Image = img;
            if (IsCurrentLayout && _editedProxy.IsRunning) {
                EditedPlugin.SetUpImage(img, _editedVKeyLayout);
            }
        }

        private void OpenFDButtonClick(object sender, EventArgs e) {
            try {
                // The dialog opens on the font and color currently resolved for this layout; a
                // non-Font value becomes null through "as".
                FDialog.Font = _editedProxy.Config.FindClosestValue("Font", _editedVKeyLayout) as Font;
                FDialog.Color = (Color) _editedProxy.Config.FindClosestValue("FontColor", _editedVKeyLayout);
                if (FDialog.ShowDialog() != DialogResult.OK) return;
                // White text gets a black background so the preview stays readable; every other
                // color, including near-white ones, gets a white background.
                if (FDialog.Color == Color.White) {
                    TypeFont.BackColor = Color.Black;
                }
                else {
                    TypeFont.BackColor = Color.White;
                }
                TypeFont.ForeColor = FDialog.Color;
                TypeFont.Font = FDialog.Font;
                // ReadOnly keeps the text box as a preview that the user cannot type into.
                TypeFont.ReadOnly = true;
                // Font and color are stored only after the dialog returns OK; a cancel leaves the
                // configuration untouched.
                _editedProxy.Config[_editedVKeyLayout]["Font"] = FDialog.Font;
                _editedProxy.Config[_editedVKeyLayout]["FontColor"] = FDialog.Color;
                if (IsCurrentLayout && _editedProxy.IsRunning) {
                    EditedPlugin.SetFont(TypeFont.Font, FDialog.Color, _editedVKeyLayout);
                }
            }
            catch (ArgumentException) {}
        }

        /// <summary>
        /// The bool and Color casts require "KeyTransparency", "ShowLabels" and "FontColor" to
        /// resolve to values of those types; images and font fall back to null through "as".
        /// </summary>
        private void InitializeComponentData() {
            UpImagePictureBox.Image = _editedProxy.Config.FindClosestValue("UpImage", _editedVKeyLayout) as Image;
            DownImagePictureBox.Image = _editedProxy.Config.FindClosestValue("DownImage", _editedVKeyLayout) as Image;
            ImageTransparencyCheckBox.Checked = (bool) _editedProxy.Config.FindClosestValue("KeyTransparency",
                                                                                            _editedVKeyLayout);
            bool showLabels = (bool) _editedProxy.Config.FindClosestValue("ShowLabels",
                                                                                            _editedVKeyLayout);
            ShowLabelCheckbox.Checked = showLabels;
            // Font editing is enabled only while labels are shown, the same rule the ShowLabels
            // handler applies.
            OpenFDButton.Enabled = showLabels;
            TypeFont.Enabled = showLabels;
            TypeFont.Font = _editedProxy.Config.FindClosestValue("Font", _editedVKeyLayout) as Font;
            TypeFont.ForeColor = (Color) _editedProxy.Config.FindClosestValue("FontColor", _editedVKeyLayout);
            TypeFont.ReadOnly = true;
        }

        private void ShowLabelCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            TypeFont.Enabled = ShowLabelCheckbox.Checked;
            OpenFDButton.Enabled = ShowLabelCheckbox.Checked;
            _editedProxy.Config[_editedVKeyLayout]["ShowLabels"] = ShowLabelCheckbox.Checked;
            if (IsCurrentLayout && _editedProxy.IsRunning) {
                EditedPlugin.ShowLabelOfThisKey(ShowLabelCheckbox.Checked, _editedVKeyLayout);
            }
        }
    }
}
