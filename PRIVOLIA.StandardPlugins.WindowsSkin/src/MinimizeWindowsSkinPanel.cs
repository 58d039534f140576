/*
 * Shows the keyboard's minimized state as a single logo that fills the panel and swaps to a hover
 * image while the pointer is over it. The logo picture box forwards its mouse down, up, move and
 * double-click events to the panel's own handlers, so code attached to the panel sees them as if
 * the panel raised them. A single click counts as a double-click only when no mouse move came
 * between the press and the click, so the logo can be dragged without also firing the
 * double-click.
 */
using System;
using System.Windows.Forms;
using PRIVOLIA.Kernel.Plugin;
using PRIVOLIA.Kernel;
using CVK.Services;
using PRIVOLIA.GraphicBasic;

namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    public class MinimizeWindowsSkinPanel : Panel
    {
        /// <summary>
        /// For click lock, sometimes enough long to avoid
        /// the behavior wanted
        /// </summary>
        private bool _move = false;
        
        /// <summary>
        /// PictureBox containing the CVK logo for maximized window
        /// </summary>
        private PictureBox maxiButton;
        /// <summary>
        /// Location of the point minimized
        /// </summary>
        private System.Drawing.Point _lastLocation;
        /// <summary>
        /// Constructor
        /// </summary>
        public MinimizeWindowsSkinPanel()
        {
            #region CVK_MAXIMIZE_BUTTON_INITIALIZED

            maxiButton = new PictureBox();
            maxiButton.Dock = DockStyle.Fill;
            maxiButton.BackgroundImageLayout = ImageLayout.Stretch;
            maxiButton.BackgroundImage = PRIVOLIA.GraphicBasic.Properties.GraphicResources.logo_privolia_200x200;

            maxiButton.MouseUp += new MouseEventHandler(MaxiButtonMouseUp);
            maxiButton.MouseMove += new MouseEventHandler(maxiButton_MouseMove);
            maxiButton.MouseDown += new MouseEventHandler(maxiButton_MouseDown);
            maxiButton.MouseDoubleClick += new MouseEventHandler(maxiButton_MouseDoubleClick);
            maxiButton.MouseClick +=new MouseEventHandler(maxiButton_MouseClick);
            maxiButton.MouseEnter += new EventHandler(maxiButton_MouseEnter);
            maxiButton.MouseLeave += new EventHandler(maxiButton_MouseLeave);
            #endregion
            /* Adding at the panel*/
            Dock = DockStyle.Fill;
            // The picture box covers the whole panel and receives all mouse input, so the
            // forwarding handlers are what make the panel itself react.
            Controls.Add(maxiButton);
            this.BackColor = System.Drawing.Color.Transparent;
        }

        void maxiButton_MouseClick(object sender, MouseEventArgs e)
        {
            // A click with no move in between is reported to the panel as a double-click.
            if (!_move) 
                OnMouseDoubleClick(e);
        }
        /// <summary>
        /// PointMinimized in the keyboard
        /// </summary>
        public System.Drawing.Point GetLocationMove
        {
            get { return _lastLocation; }
        }

        void maxiButton_MouseLeave(object sender, EventArgs e)
        {
            maxiButton.BackgroundImage = PRIVOLIA.GraphicBasic.Properties.GraphicResources.logo_privolia_200x200;
        }

        void maxiButton_MouseEnter(object sender, EventArgs e)
        {
            maxiButton.BackgroundImage = PRIVOLIA.GraphicBasic.Properties.GraphicResources.logo_privolia_200x200_over;
        }
        void maxiButton_MouseMove(object sender, MouseEventArgs e)
        {
            _move = true;
            OnMouseMove(e);
        }
        void maxiButton_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OnMouseDoubleClick(e);
        }
        void maxiButton_MouseDown(object sender, MouseEventArgs e)
        {
            _move = false;
            OnMouseDown(e);
        }
        private void MaxiButtonMouseUp(object sender, MouseEventArgs e)
        {
            _move = false;
            OnMouseUp(e);
        }
        
    }
}
