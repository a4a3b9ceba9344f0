// Stand-in for Blue.Private.Win32Imports.Win32 (user32, which Mono does not have): only
// ReleaseCapture and SendMessage. SendMessage(h, WM_NCLBUTTONDOWN, HTCAPTION, 0) starts a drag:
// the form follows the mouse until the button is released.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Blue.Private.Win32Imports
{
    public static class Win32
    {
        private const int WM_NCLBUTTONDOWN = 0xA1, HTCAPTION = 2;

        /// <summary>The form keeps the capture of its click, so its own mouse events carry the drag.</summary>
        public static bool ReleaseCapture()
        {
            return true;
        }

        public static int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null || msg != WM_NCLBUTTONDOWN || wParam != HTCAPTION) return 0;
            Point grip = new Point(Cursor.Position.X - form.Left, Cursor.Position.Y - form.Top);
            MouseEventHandler move = delegate
            {
                form.Location = new Point(Cursor.Position.X - grip.X, Cursor.Position.Y - grip.Y);
            };
            MouseEventHandler up = null;
            up = delegate
            {
                form.MouseMove -= move;
                form.MouseUp -= up;
            };
            form.MouseMove += move;
            form.MouseUp += up;
            return 0;
        }
    }
}
