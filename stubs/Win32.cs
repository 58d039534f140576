// Stand-in for user32's ReleaseCapture and SendMessage, which the windows skin calls to drag
// its window: a press on the keyboard's background sends WM_NCLBUTTONDOWN with HT_CAPTION, so that
// Windows moves the window as if its title bar were held. Linux has no user32, so this class moves
// the window with managed code while the left button is held.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PRIVOLIA.StandardPlugins.WindowsSkin
{
    internal static class Win32
    {
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HT_CAPTION = 0x2;

        private static Timer _dragTimer;
        private static Form _draggedForm;
        private static Point _formStart;
        private static Point _cursorStart;

        /// <summary>
        /// Nothing holds a capture to release here: the drag follows the cursor itself.
        /// </summary>
        public static bool ReleaseCapture()
        {
            return true;
        }

        /// <summary>
        /// WM_NCLBUTTONDOWN with HT_CAPTION starts moving the window of <paramref name="hWnd"/> with
        /// the cursor until the left button is released; any other message ends the move.
        /// </summary>
        public static int SendMessage(IntPtr hWnd, int msg, int wParam, bool lParam)
        {
            EndDrag();
            if (msg == WM_NCLBUTTONDOWN && wParam == HT_CAPTION)
            {
                _draggedForm = (Form)Control.FromHandle(hWnd);
                _formStart = _draggedForm.Location;
                _cursorStart = Cursor.Position;
                _dragTimer = new Timer();
                _dragTimer.Interval = 15;
                _dragTimer.Tick += OnDragTick;
                _dragTimer.Start();
            }
            return 0;
        }

        private static void OnDragTick(object sender, EventArgs e)
        {
            if ((Control.MouseButtons & MouseButtons.Left) == 0)
            {
                EndDrag();
                return;
            }
            Point cursor = Cursor.Position;
            _draggedForm.Location = new Point(_formStart.X + cursor.X - _cursorStart.X, _formStart.Y + cursor.Y - _cursorStart.Y);
        }

        private static void EndDrag()
        {
            if (_dragTimer != null)
            {
                _dragTimer.Dispose();
                _dragTimer = null;
            }
            _draggedForm = null;
        }
    }
}
