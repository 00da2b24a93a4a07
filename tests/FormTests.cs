using System;
using System.Collections.Generic;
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
    /// Drives the real Form1, as Program.Main creates it, through its controls. Under Mono an
    /// exception in a timer tick goes to Application.ThreadException; it is kept there and
    /// rethrown by Pump, so that it fails the test instead of opening a dialog.
    /// </summary>
    public class FormTests : IDisposable
    {
        static Exception uiError;
        static FormTests()
        {
            Application.ThreadException += (s, e) => uiError = e.Exception;
        }

        readonly Form1 form;
        readonly Button button;

        public FormTests()
        {
            uiError = null;
            form = new Form1();
            form.Show();
            button = Get<Button>("button1");
            Pump(() => true);
        }

        public void Dispose()
        {
            form.Dispose();
        }

        T Get<T>(string name) where T : Control
        {
            return (T)form.Controls[name];
        }

        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        void Pump(Func<bool> done, int maxMs = 20000)
        {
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
        /// The X server reports moves and sizes back a little later; wait for them.
        /// </summary>
        void Settle()
        {
            Stopwatch sw = Stopwatch.StartNew();
            Pump(() => sw.ElapsedMilliseconds > 300);
        }

        void Step()
        {
            button.PerformClick();
            Assert.Equal("Pause Simulation", button.Text);
            Pump(() => button.Text == "Start Next Phase");
        }

        object Master { get { return Field(form, "master"); } }

        /// <summary>
        /// The paint scales by s, then moves by (20s, 10s) in scaled units.
        /// </summary>
        Point ToPicture(PointF p)
        {
            float s = (float)Field(form, "scaleF") * (float)Field(form, "skaleGrafika");
            return new Point((int)(s * (p.X + 20 * s)), (int)(s * (p.Y + 10 * s)));
        }

        /// <summary>
        /// Raises the picture's Click with the MouseEventArgs that a real click carries.
        /// </summary>
        void ClickPicture(PointF p)
        {
            Point at = ToPicture(p);
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0);
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Get<PictureBox>("pictureBox1"), new object[] { click });
        }

        List<DrawPic> Pool()
        {
            return ((FirstPhaseObject)Field(Master, "firstObj")).elementi;
        }

        [Fact]
        public void Start_ShowsTitleControlsDnaAndSixRepressorsInThePool()
        {
            Assert.Equal("Simplified Simulation of Ribose Operon Expression", form.Text);
            Assert.Equal(new Size(1150, 680), form.ClientSize);
            Label title = Get<Label>("label1");
            Assert.Equal("Ова е регулација на оперонот на рибоза", title.Text);
            Assert.InRange(title.Left - (form.ClientSize.Width - title.Width) / 2, -1, 1);
            Assert.Equal("RbsR", Get<Label>("label4").Text);
            Assert.Equal("StartMove", button.Text);
            Assert.Equal("Continuous Play", Get<Button>("button2").Text);
            Assert.Equal(6m, Get<NumericUpDown>("numericUpDown1").Value);

            // The pool is the 3×4 grid of cells left of the DNA, each 2.28 × 2.07 repressors.
            List<DrawPic> pool = Pool();
            Assert.Equal(6, pool.Count);
            PictureBox picture = Get<PictureBox>("pictureBox1");
            using (Bitmap shot = new Bitmap(picture.Width, picture.Height))
            {
                picture.DrawToBitmap(shot, new Rectangle(Point.Empty, picture.Size));
                foreach (DrawPic d in pool)
                {
                    PointF c = d.getMidLoc();
                    Assert.InRange(c.X, 0, 3 * 2.28f * 54);
                    Assert.InRange(c.Y, 0, 4 * 2.07f * 89);
                    Point at = ToPicture(c);
                    Color px = shot.GetPixel(at.X, at.Y);
                    Assert.Equal(Color.FromArgb(211, 95, 141).ToArgb(), px.ToArgb());
                }
                // The DNA picture starts 6.72 reference widths to the right.
                Point inDna = ToPicture(new PointF(6.72f * 54 + 300, 400));
                Color dna = shot.GetPixel(inDna.X, inDna.Y);
                Assert.Equal(Color.FromArgb(211, 211, 211).ToArgb(), dna.ToArgb());
            }
        }

        [Fact]
        public void StartMove_StepsThroughTheThreePhasesAndWrapsRound()
        {
            List<String> descr = (List<String>)Field(Master, "descr");
            List<String> labelText = (List<String>)Field(Master, "labelText");
            Label caption = Get<Label>("label1"), element = Get<Label>("label4");
            // Phase 1 has 3 steps, phase 2 has 6 and phase 3 has 5; each step shows its caption.
            Type[] phases = { typeof(FirstPhaseObject), typeof(SecondPhaseObject), typeof(ThirdPhaseObject) };
            int[] steps = { 3, 6, 5 };
            int i = 1;
            for (int p = 0; p < 3; p++)
                for (int k = 0; k < steps[p]; k++, i++)
                {
                    Assert.IsType(phases[p], Field(Master, "currentPhase"));
                    Step();
                    Assert.Equal(descr[i], caption.Text);
                    Assert.Equal(labelText[i], element.Text);
                }
            Assert.IsType<FirstPhaseObject>(Field(Master, "currentPhase"));
            Step();
            Assert.Equal(descr[1], caption.Text);
            Step();
            Assert.Equal(descr[2], caption.Text);
        }

        [Fact]
        public void Resize_FitsThePictureCentredAtItsAspectAndClicksStillHit()
        {
            PictureBox picture = Get<PictureBox>("pictureBox1");
            foreach (Size client in new[] { new Size(1000, 900), new Size(1600, 600) })
            {
                form.ClientSize = client;
                Settle();
                double room = client.Width * 0.93, roomHeight = client.Height * 0.87;
                Assert.True(picture.Width <= room + 1 && picture.Height <= roomHeight + 1, picture.Size + " in " + client);
                // The side that limits the fit is filled.
                Assert.True(Math.Abs(picture.Width - room) <= 1 || Math.Abs(picture.Height - roomHeight) <= 1, picture.Size + " in " + client);
                Assert.InRange((double)picture.Width / picture.Height, 1785.06 / 940 - 0.01, 1785.06 / 940 + 0.01);
                Assert.InRange(picture.Left - (client.Width - picture.Width) / 2, -1, 1);
                Label title = Get<Label>("label1");
                Assert.InRange(title.Left - (client.Width - title.Width) / 2, -1, 1);
            }
            Rectangle kept = picture.Bounds;
            form.ClientSize = new Size(900, 600);
            Settle();
            Assert.Equal(kept, picture.Bounds);

            ClickPicture(Pool()[0].getMidLoc());
            Assert.Equal("Pause Simulation", button.Text);
        }
    }
}
