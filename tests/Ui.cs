using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace newBioinfProekt.Tests
{
    /// <summary>
    /// Runs the UI thread's messages and timers. Under Mono an exception in a timer tick goes to
    /// Application.ThreadException; it is kept there and rethrown by Pump, so that it fails the
    /// test instead of opening a dialog.
    /// </summary>
    static class Ui
    {
        static Exception uiError;
        static Ui()
        {
            Application.ThreadException += (s, e) => uiError = e.Exception;
        }

        public static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static void Pump(Func<bool> done, int maxMs = 20000)
        {
            uiError = null;
            Stopwatch sw = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                if (uiError != null) throw new Exception("Exception on the UI thread", uiError);
                Assert.True(sw.ElapsedMilliseconds < maxMs, "timed out");
                Thread.Sleep(2);
            } while (!done());
        }

        /// <summary>
        /// The pool is a grid of 3 columns by 4 rows; a cell is 2.28 × 2.07 of the 54×89 repressor.
        /// </summary>
        public const float CellWidth = 2.28f * 54, CellHeight = 2.07f * 89;

        public static int Cell(DrawPic d)
        {
            PointF c = d.getMidLoc();
            return (int)(c.Y / CellHeight) * 3 + (int)(c.X / CellWidth);
        }

        /// <summary>
        /// Lets the timers and the X server's replies run for a while.
        /// </summary>
        public static void Settle(int ms = 300)
        {
            Stopwatch sw = Stopwatch.StartNew();
            Pump(() => sw.ElapsedMilliseconds > ms);
        }
    }
}
