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

        void Step()
        {
            button.PerformClick();
            Assert.Equal("Pause Simulation", button.Text);
            Pump(() => button.Text == "Start Next Phase");
        }

        object Master { get { return Field(form, "master"); } }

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
            float s = (float)Field(form, "scaleF") * (float)Field(form, "skaleGrafika");
            using (Bitmap shot = new Bitmap(picture.Width, picture.Height))
            {
                picture.DrawToBitmap(shot, new Rectangle(Point.Empty, picture.Size));
                foreach (DrawPic d in pool)
                {
                    PointF c = d.getMidLoc();
                    Assert.InRange(c.X, 0, 3 * 2.28f * 54);
                    Assert.InRange(c.Y, 0, 4 * 2.07f * 89);
                    Color px = shot.GetPixel((int)(s * (c.X + 20 * s)), (int)(s * (c.Y + 10 * s)));
                    Assert.Equal(Color.FromArgb(211, 95, 141).ToArgb(), px.ToArgb());
                }
                // The DNA picture starts 6.72 reference widths to the right.
                Color dna = shot.GetPixel((int)(s * (6.72f * 54 + 300 + 20 * s)), (int)(s * (400 + 10 * s)));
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
    }
}
