// Stand-in for the third-party StickyWindow library (Blue.Windows): only the members that the
// forms call, in managed code. Registered forms make one sticky group: a form that its user drags
// snaps to the others' edges within StickGap, and when a registered form that is not a child moves,
// the registered child forms move with it.
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Blue.Windows
{
    public class StickyWindow
    {
        private static ArrayList windows = new ArrayList();
        private static Hashtable stickies = new Hashtable();
        private static Hashtable lastLocations = new Hashtable();
        private static bool moving;

        private Form form;
        public int StickGap = 20;
        public bool isChild;
        public bool IsSticked;

        public StickyWindow(Form form)
        {
            this.form = form;
            stickies[form] = this;
        }

        /// <summary>The registered forms, in the order they were registered.</summary>
        public static ArrayList getWindows()
        {
            return new ArrayList(windows);
        }

        public static void RegisterExternalReferenceForm(Form form)
        {
            if (windows.Contains(form)) return;
            windows.Add(form);
            lastLocations[form] = form.Location;
            form.Move += OnMove;
        }

        public static void UnregisterExternalReferenceForm(Form form)
        {
            windows.Remove(form);
            form.Move -= OnMove;
        }

        /// <summary>The form leaves the sticky group.</summary>
        public void DestroyHandle()
        {
            UnregisterExternalReferenceForm(form);
        }

        private static void OnMove(object sender, System.EventArgs e)
        {
            if (moving) return;
            moving = true;
            Form form = (Form)sender;
            StickyWindow sticky = (StickyWindow)stickies[form];
            if (sticky != null && sticky.IsSticked && Control.MouseButtons == MouseButtons.Left) sticky.Snap();
            Point last = (Point)lastLocations[form];
            if (sticky == null || !sticky.isChild)
            {
                foreach (Form child in windows)
                {
                    StickyWindow childSticky = (StickyWindow)stickies[child];
                    if (child == form || childSticky == null || !childSticky.isChild || !childSticky.IsSticked) continue;
                    child.Location = new Point(child.Left + form.Left - last.X, child.Top + form.Top - last.Y);
                    lastLocations[child] = child.Location;
                }
            }
            lastLocations[form] = form.Location;
            moving = false;
        }

        /// <summary>Moves the form onto the nearest edge of another registered form within StickGap.</summary>
        private void Snap()
        {
            int x = form.Left, y = form.Top;
            foreach (Form other in windows)
            {
                if (other == form || !other.Visible) continue;
                x = Nearest(x, new int[] { other.Left, other.Right, other.Left - form.Width, other.Right - form.Width });
                y = Nearest(y, new int[] { other.Top, other.Bottom, other.Top - form.Height, other.Bottom - form.Height });
            }
            form.Location = new Point(x, y);
        }

        private int Nearest(int value, int[] edges)
        {
            foreach (int edge in edges)
                if (System.Math.Abs(edge - value) <= StickGap) return edge;
            return value;
        }
    }
}
