/*
 * Edits how one key layout looks in the plugin's configuration: its key up and key down images,
 * its font and color, and an optional picture placed inside the key. The constructor stores the
 * proxy and the layout, loads the current values through FindClosestValue, and only then wires the
 * click and check handlers. Each edit writes into _editedProxy.Config[_editedActualKeyLayout]. It
 * is also pushed to the live WindowsSkinPlugin, but only when that layout is the current
 * keyboard's current layout and the plugin is running. The included picture is moved and resized
 * by three mouse handlers that share _mouseStart and the resize flags, and every mouse release
 * saves the result through UpdateIncludedPicture.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PRIVOLIA.Kernel;
using PRIVOLIA.Kernel.Plugin;
using System.Drawing;

namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    internal partial class WindowsSkinActualKeyUserControl : UserControl
    {
        /// <summary>
        /// Supplies the configuration, the context used to find the current layout, the running
        /// state and the live plugin instance; only the two-argument constructor sets it.
        /// </summary>
        private ICVKLiveEditedPluginProxy _editedProxy;
        /// <summary>
        /// The layout being edited: it is the key into Config for every read and write, and its W
        /// and H size the preview panel.
        /// </summary>
        private VActualKeyLayout _editedActualKeyLayout;
        /// <summary>
        /// Width in pixels of the edge band of pbIncluded where a press resizes instead of moving;
        /// with 4 and a 93-pixel-wide box, X below 4 or above 89 counts as an edge.
        /// </summary>
        private int _borderSize = 4;

        private Point _mouseStart; // Used to save the position where we clicked, we need this to movement calculations. 
        // Is true when the control is being dragged. (left mouse down and moving)
        private bool _dragOperation = false;
        //var to know which resize appraoch is required
        private bool _leftResize = false;
        /// <summary>
        /// Set together in OnIncludedPictureBoxMouseDown, two flags mean a corner, for example left
        /// and bottom for the bottom-left corner; all are cleared on mouse up.
        /// </summary>
        private bool _rightResize = false;
        private bool _topResize = false;
        private bool _bottomResize = false;

        /// <summary>
        /// Only builds the controls; the proxy and layout stay unset, so loading data and wiring
        /// the handlers happen in the other constructor.
        /// </summary>
        public WindowsSkinActualKeyUserControl()
        {
            InitializeComponent();
        }


        public WindowsSkinActualKeyUserControl(ICVKLiveEditedPluginProxy editedProxy, VActualKeyLayout editedActualKeyLayout)
            : this()
        {

            _editedActualKeyLayout = editedActualKeyLayout;
            _editedProxy = editedProxy;

            // Runs before the handlers below are attached, so setting cbIncludedPicture.Checked
            // while loading does not fire IncludedPictureCheckBoxCheckedChanged and write straight
            // back into the configuration.
            InitializeComponentData();

            pbKeyUp.Click += UpImagePictureBoxClick;
            pbKeyDown.Click += DownImagePictureBoxClick;
            pbIncluded.Click += PbIncludedClick;
            bChangeFont.Click += OpenFDButtonClick;
            cbIncludedPicture.CheckedChanged += IncludedPictureCheckBoxCheckedChanged;
        }

        /// <summary>
        /// Gate for live updates: true when the context's current layout is the layout that holds
        /// the edited key.
        /// </summary>
        private bool IsCurrentLayout
        {
            get { return _editedProxy.PRIVOLIAContext.CurrentKeyboard.CurrentLayout == _editedActualKeyLayout.Holder.VKeyboardLayout; }
        }

        /// <summary>
        /// A plain cast, so an instance of any other type throws InvalidCastException.
        /// </summary>
        private WindowsSkinPlugin EditedPlugin
        {
            get { return (WindowsSkinPlugin)_editedProxy.Instance; }
        }

        /// <summary>
        /// The preview panel shows the key at twice its real size, so location and size are halved
        /// back to key scale with integer division; a box at (42,28) sized 93x67 gives (21,14) and
        /// 46x33. The returned PictureBox only carries these values and the image.
        /// </summary>
        private PictureBox BuildPictureToSetInDictionnaries()
        {
            PictureBox picture = new PictureBox();
            picture.Image = pbIncluded.Image;
            picture.Location = new Point(pbIncluded.Location.X / 2, pbIncluded.Location.Y / 2);
            picture.Size = new Size(pbIncluded.Size.Width / 2, pbIncluded.Size.Height / 2);
            return picture;
        }

        /// <summary>
        /// Writes all three keys together, because InitializeComponentData restores the picture
        /// only when all three are found.
        /// </summary>
        private void UpdateIncludedPicture()
        {
            PictureBox picture = BuildPictureToSetInDictionnaries();
            _editedProxy.Config[_editedActualKeyLayout]["PbIncludedImage"] = picture.Image;
            _editedProxy.Config[_editedActualKeyLayout]["PbIncludedSize"] = picture.Size;
            _editedProxy.Config[_editedActualKeyLayout]["PbIncludedLocation"] = picture.Location;
            if (IsCurrentLayout && _editedProxy.IsRunning)
            {
                EditedPlugin.SetIncludedPicture(picture, _editedActualKeyLayout);
            }
        }

        /// <summary>
        /// Checking turns the included picture on and saves it at once; unchecking disables its
        /// controls, removes its three keys from this layout's configuration and sends null to the
        /// live plugin.
        /// </summary>
        private void IncludedPictureCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (cbIncludedPicture.Checked)
            {
                cbMovePictureBox.Enabled = true;
                bChangeIncludedPicture.Enabled = true;
                pbIncluded.BringToFront();
                panKeySizeRepresentation.BackColor = SystemColors.ControlLightLight;
                pbIncluded.Enabled = true;
                // Resets the box to 80% of the panel, truncated to whole pixels; a 181x132 panel
                // gives 144x105.
                pbIncluded.Size = new Size((int)(panKeySizeRepresentation.Size.Width * 0.8), (int)(panKeySizeRepresentation.Size.Height * 0.8));
                UpdateIncludedPicture();
            }
            else
            {
                pbIncluded.Enabled = false;
                bChangeIncludedPicture.Enabled = false;
                cbMovePictureBox.Enabled = false;
                _editedProxy.Config[_editedActualKeyLayout].Remove("PbIncludedImage");
                _editedProxy.Config[_editedActualKeyLayout].Remove("PbIncludedSize");
                _editedProxy.Config[_editedActualKeyLayout].Remove("PbIncludedLocation");
                if (IsCurrentLayout && _editedProxy.IsRunning)
                {
                    EditedPlugin.SetIncludedPicture(null, _editedActualKeyLayout);
                }

            }
        }
        /// <summary>
        /// Does nothing while move mode is checked, so a press used to drag or resize does not also
        /// open the file dialog.
        /// </summary>
        private void PbIncludedClick(object sender, EventArgs e)
        {
            if (!cbMovePictureBox.Checked)
            {
                if (PicDialog.ShowDialog() == DialogResult.OK)
                {
                    // A file that is not an image is ignored, as a cancelled dialog is.
                    try { pbIncluded.Image = Image.FromFile(PicDialog.FileName); }
                    catch (OutOfMemoryException) { return; }
                    // Reached only after a successful load, so a cancelled dialog or a failed file
                    // leaves the configuration as it was.
                    UpdateIncludedPicture();
                }
            }
        }

        /// <summary>
        /// Records where the press happened in the box's own coordinates and marks each edge whose
        /// band it falls in. No edge means a plain drag. The flags are set even when move mode is
        /// off, but only OnIncludedPictureBoxMouseMove acts on them, and only when it is checked.
        /// </summary>
        private void OnIncludedPictureBoxMouseDown(object sender, MouseEventArgs e)
        {
            PictureBox pictureBoxSender = (PictureBox)sender;
            this._mouseStart = e.Location;
            this.UpdateCursor(pictureBoxSender, e);
            if (e.X < _borderSize)
            {
                _leftResize = true;
            }
            if (e.X > pictureBoxSender.Width - _borderSize)
            {
                _rightResize = true;
            }
            if (e.Y > pictureBoxSender.Height - _borderSize)
            {
                _bottomResize = true;
            }
            if (e.Y < _borderSize)
            {
                _topResize = true;
            }
            if (!_leftResize && !_rightResize && !_bottomResize && !_topResize)
            {
                this._dragOperation = true;
            }
        }

        /// <summary>
        /// Clears every mode and saves the picture's current location and size on every release,
        /// even when nothing moved.
        /// </summary>
        private void OnIncludedPictureBoxMouseUp(object sender, MouseEventArgs e)
        {
            _dragOperation = false;
            _leftResize = false;
            _rightResize = false;
            _topResize = false;
            _bottomResize = false;
            UpdateIncludedPicture();
        }

        /// <summary>
        /// Offsets are measured from the press point in box coordinates. When the box itself moves
        /// by the offset, the cursor ends up back at that point inside the box, so _mouseStart
        /// stays fixed. For example, a press at (50,30) and a move to (55,32) give (5,2), and the
        /// box shifts 5 right and 2 down.
        /// </summary>
        private void OnIncludedPictureBoxMouseMove(object sender, MouseEventArgs e)
        {
            PictureBox pictureBoxSender = (PictureBox)sender;
            Point deltaPos = new Point(e.Location.X - _mouseStart.X, e.Location.Y - _mouseStart.Y);
            if (cbMovePictureBox.Checked)
            {
                this.UpdateCursor(pictureBoxSender, e);
                CustomResize(e.Location, deltaPos, pictureBoxSender);
                // A right or bottom edge follows the cursor while the box stays put, so the next
                // offset is measured from where the cursor is now.
                if (_rightResize) _mouseStart.X = e.X;
                if (_bottomResize) _mouseStart.Y = e.Y;
                if (this._dragOperation)
                {
                    // Applied after CustomResize, but a drag and a resize never happen together
                    // because mouse down sets _dragOperation only when no edge flag is set.
                    pictureBoxSender.Location = new Point(pictureBoxSender.Location.X + deltaPos.X, pictureBoxSender.Location.Y + deltaPos.Y);
                }
            }
        }


        /// <summary>
        /// Reuses PbIncludedClick, so the button is also inactive while move mode is checked.
        /// </summary>
        private void OnButtonChangePictureBoxClick(object sender, EventArgs e)
        {
            PbIncludedClick(sender, e);
        }

        /// <summary>
        /// Corner cases come before single edges in the else-if chain, so a corner press never
        /// falls through to one edge. Left and top changes move the location by the offset and
        /// shrink the size by the same amount, which keeps the opposite edge fixed; a left offset
        /// of -3 moves X by -3 and widens the box by 3. For left and top, the location step runs
        /// only while the size is above the MinimumSize check, but the size change always applies.
        /// </summary>
        private void CustomResize(Point location, Point deltaPos, PictureBox currentPictureBoxSelected)
        {
            if (_bottomResize && _leftResize)
            {
                currentPictureBoxSelected.Location = new Point(currentPictureBoxSelected.Location.X + deltaPos.X, currentPictureBoxSelected.Location.Y);
                currentPictureBoxSelected.Size = new Size(currentPictureBoxSelected.Size.Width - deltaPos.X, currentPictureBoxSelected.Size.Height + deltaPos.Y);
            }
            else if (_topResize && _rightResize)
            {
                currentPictureBoxSelected.Location = new Point(currentPictureBoxSelected.Location.X, currentPictureBoxSelected.Location.Y + deltaPos.Y);
                currentPictureBoxSelected.Size = new Size(currentPictureBoxSelected.Size.Width + deltaPos.X, currentPictureBoxSelected.Size.Height - deltaPos.Y);
            }
            else if (_topResize && _leftResize)
            {
                if (currentPictureBoxSelected.Size.Height > currentPictureBoxSelected.MinimumSize.Height && currentPictureBoxSelected.Size.Width > currentPictureBoxSelected.MinimumSize.Height)
                {
                    currentPictureBoxSelected.Location = new Point(currentPictureBoxSelected.Location.X + deltaPos.X, currentPictureBoxSelected.Location.Y + deltaPos.Y);
                }
                currentPictureBoxSelected.Size = new Size(currentPictureBoxSelected.Size.Width - deltaPos.X, currentPictureBoxSelected.Size.Height - deltaPos.Y);
            }
            else if (_bottomResize && _rightResize)
            {
                // Right and bottom edges only change the size; the location stays put.
                currentPictureBoxSelected.Size = new Size(currentPictureBoxSelected.Size.Width + deltaPos.X, currentPictureBoxSelected.Size.Height + deltaPos.Y);
            }
            else if (_leftResize)
            {
                if (currentPictureBoxSelected.Size.Height > currentPictureBoxSelected.MinimumSize.Height && currentPictureBoxSelected.Size.Width > currentPictureBoxSelected.MinimumSize.Height)
                {
                    currentPictureBoxSelected.Location = new Point(currentPictureBoxSelected.Location.X + deltaPos.X, currentPictureBoxSelected.Location.Y);
                }
                currentPictureBoxSelected.Size = new Size(currentPictureBoxSelected.Size.Width - deltaPos.X, currentPictureBoxSelected.Size.Height);
            }
            else if (_rightResize)
            {
                currentPictureBoxSelected.Size = new Size(currentPictureBoxSelected.Size.Width + deltaPos.X, currentPictureBoxSelected.Size.Height);
            }
            else if (_bottomResize)
            {
                currentPictureBoxSelected.Size = new Size(currentPictureBoxSelected.Size.Width, currentPictureBoxSelected.Size.Height + deltaPos.Y);
            }
            else if (_topResize)
            {
                if (currentPictureBoxSelected.Size.Height > currentPictureBoxSelected.MinimumSize.Height && currentPictureBoxSelected.Size.Width > currentPictureBoxSelected.MinimumSize.Height)
                {
                    currentPictureBoxSelected.Location = new Point(currentPictureBoxSelected.Location.X, currentPictureBoxSelected.Location.Y + deltaPos.Y);
                }
                currentPictureBoxSelected.Size = new Size(currentPictureBoxSelected.Size.Width, currentPictureBoxSelected.Size.Height - deltaPos.Y);
            }
        }

        /* Update the cursor of the pictureBox. (and keep allways update it) */
        private void UpdateCursor(PictureBox currentPictureBox, MouseEventArgs e)
        {
            // Later checks overwrite earlier ones, so the corner tests at the end win. At the
            // top-left corner the cursor becomes SizeWE, then SizeNS, and finally SizeNWSE.
            currentPictureBox.Cursor = Cursors.Hand; //Set Default
            if (e.X < _borderSize)
            {
                currentPictureBox.Cursor = Cursors.SizeWE;
            }
            if (e.X > currentPictureBox.Width - _borderSize)
            {
                currentPictureBox.Cursor = Cursors.SizeWE;
            }
            if (e.Y > currentPictureBox.Height - _borderSize)
            {
                currentPictureBox.Cursor = Cursors.SizeNS;
            }
            if (e.Y < _borderSize)
            {
                currentPictureBox.Cursor = Cursors.SizeNS;
            }
            if (e.Y > currentPictureBox.Height - _borderSize && e.X < _borderSize)
            {
                currentPictureBox.Cursor = Cursors.SizeNESW;
            }
            if (e.Y < _borderSize && e.X > currentPictureBox.Width - _borderSize)
            {
                currentPictureBox.Cursor = Cursors.SizeNESW;
            }
            if (e.Y < _borderSize && e.X < _borderSize)
            {
                currentPictureBox.Cursor = Cursors.SizeNWSE;
            }
            if (e.Y > currentPictureBox.Height - _borderSize && e.X > currentPictureBox.Width - _borderSize)
            {
                currentPictureBox.Cursor = Cursors.SizeNWSE;
            }
        }

        /// <summary>
        /// Image.FromFile throws OutOfMemoryException for a file that is not a supported image;
        /// that case returns without changes. On success the same Image object goes into the
        /// configuration, the preview box and the live plugin.
        /// </summary>
        private void DownImagePictureBoxClick(object sender, EventArgs e)
        {
            if (PicDialog.ShowDialog() == DialogResult.OK)
            {

                Image newImage;
                try { newImage = Image.FromFile(PicDialog.FileName); }
                catch (OutOfMemoryException) { return; }
                _editedProxy.Config[_editedActualKeyLayout]["DownImage"] = pbKeyDown.Image = newImage;

                if (IsCurrentLayout && _editedProxy.IsRunning)
                {
                    EditedPlugin.SetDownImage(newImage, _editedActualKeyLayout);
                }
            }
        }




        /// <summary>
        /// Same flow as DownImagePictureBoxClick, but for the "UpImage" key and pbKeyUp.
        /// </summary>
        private void UpImagePictureBoxClick(object sender, EventArgs e)
        {

            if (PicDialog.ShowDialog() == DialogResult.OK)
            {

                Image newImage;
                try { newImage = Image.FromFile(PicDialog.FileName); }
                catch (OutOfMemoryException) { return; }

                _editedProxy.Config[_editedActualKeyLayout]["UpImage"] = pbKeyUp.Image = newImage;

                if (IsCurrentLayout && _editedProxy.IsRunning)
                {
                    EditedPlugin.SetUpImage(newImage, _editedActualKeyLayout);
                }
            }
        }

        /// <summary>
        /// Preloads the dialog with the closest stored font and color. After OK it updates the
        /// preview and stores both values. Any ArgumentException thrown along the way returns
        /// without storing anything further.
        /// </summary>
        private void OpenFDButtonClick(object sender, EventArgs e)
        {
            try
            {
                FDialog.Font = _editedProxy.Config.FindClosestValue("Font", _editedActualKeyLayout) as System.Drawing.Font;
                FDialog.Color = (System.Drawing.Color)_editedProxy.Config.FindClosestValue("FontColor", _editedActualKeyLayout);
                if (FDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // White text would vanish on the default white background, so only a white color
                // switches the preview to black.
                if (FDialog.Color == System.Drawing.Color.White)
                {
                    tbFontOverview.BackColor = System.Drawing.Color.Black;
                }
                else
                {
                    tbFontOverview.BackColor = System.Drawing.Color.White;
                }
                tbFontOverview.ForeColor = FDialog.Color;
                tbFontOverview.Font = FDialog.Font;
                tbFontOverview.ReadOnly = true;

                _editedProxy.Config[_editedActualKeyLayout]["Font"] = FDialog.Font;
                _editedProxy.Config[_editedActualKeyLayout]["FontColor"] = FDialog.Color;


                if (IsCurrentLayout && _editedProxy.IsRunning)
                {
                    // tbFontOverview.Font was just set to FDialog.Font, so the live plugin
                    // receives the font that was stored.
                    EditedPlugin.SetFont(tbFontOverview.Font, FDialog.Color, _editedActualKeyLayout);
                }
            }
            catch (ArgumentException)
            {
                return;
            }
            return;

        }
        /// <summary>
        /// Reads every value with FindClosestValue, then sizes the panel at twice the key, so a
        /// 60x40 key gives a 120x80 panel.
        /// </summary>
        private void InitializeComponentData()
        {
            pbKeyUp.Image = _editedProxy.Config.FindClosestValue("UpImage", _editedActualKeyLayout) as System.Drawing.Image;


            pbKeyDown.Image = _editedProxy.Config.FindClosestValue("DownImage", _editedActualKeyLayout) as System.Drawing.Image;

            tbFontOverview.Font = _editedProxy.Config.FindClosestValue("Font", _editedActualKeyLayout) as System.Drawing.Font;
            tbFontOverview.ReadOnly = true;
            tbFontOverview.ForeColor = (System.Drawing.Color)_editedProxy.Config.FindClosestValue("FontColor", _editedActualKeyLayout);

            panKeySizeRepresentation.Size = new Size(_editedActualKeyLayout.W * 2, _editedActualKeyLayout.H * 2);

            // The included picture is restored only when image, location and size are all found;
            // otherwise the whole feature starts disabled.
            if ((_editedProxy.Config.FindClosestValue("PbIncludedImage", _editedActualKeyLayout) != null) && (_editedProxy.Config.FindClosestValue("PbIncludedLocation", _editedActualKeyLayout) != null) && (_editedProxy.Config.FindClosestValue("PbIncludedSize", _editedActualKeyLayout) != null))
            {
                pbIncluded.Image = _editedProxy.Config.FindClosestValue("PbIncludedImage", _editedActualKeyLayout) as System.Drawing.Image;
                pbIncluded.Location = (System.Drawing.Point)_editedProxy.Config.FindClosestValue("PbIncludedLocation", _editedActualKeyLayout);
                pbIncluded.Size = (System.Drawing.Size)_editedProxy.Config.FindClosestValue("PbIncludedSize", _editedActualKeyLayout);
                // Stored values are at key scale, as written by BuildPictureToSetInDictionnaries,
                // so they are doubled to panel scale; a stored (21,14) becomes (42,28).
                pbIncluded.Location = new Point(pbIncluded.Location.X * 2, pbIncluded.Location.Y * 2);
                pbIncluded.Size = new Size(pbIncluded.Size.Width * 2, pbIncluded.Size.Height * 2);
                pbIncluded.Enabled = true;
                cbIncludedPicture.Checked = true;
                cbMovePictureBox.Enabled = true;
                bChangeIncludedPicture.Enabled = true;
                panKeySizeRepresentation.BackColor = SystemColors.ControlLightLight;
            }
            else
            {
                pbIncluded.Enabled = false;
                cbIncludedPicture.Checked = false;
                cbMovePictureBox.Enabled = false;
                bChangeIncludedPicture.Enabled = false;
                // Gray marks the panel as inactive; checking cbIncludedPicture switches it back to
                // ControlLightLight.
                panKeySizeRepresentation.BackColor = System.Drawing.Color.Gray;
            }
        }
    }
}
