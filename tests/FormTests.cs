/*
 * Drives a real Form1 through its buttons, number box and picture, and reads its private state by
 * reflection: the form's master, its phase objects and their lists of sprites and cells. Step is
 * the unit most tests count in: it clicks button1, expects "Pause Simulation", and runs the UI
 * loop until the button reads "Start Next Phase". One cycle of the simulation is 3 + 6 + 5 = 14
 * steps. ToPicture and ClickPicture turn simulation coordinates into picture pixels, so a test can
 * click a sprite it found in the pool. xUnit builds a new FormTests for each test, so each test
 * gets its own form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace newBioinfProekt.Tests
{
    /// <summary>
    /// Drives the real Form1, as Program.Main creates it, through its controls.
    /// </summary>
    public class FormTests : IDisposable
    {
        readonly Form1 form;
        readonly Button button;

        public FormTests()
        {
            form = new Form1();
            form.Show();
            button = Get<Button>("button1");
            // With a condition that is already true, Pump runs exactly one DoEvents pass, which
            // lets the shown form handle its pending messages before any test clicks.
            Ui.Pump(() => true);
        }

        public void Dispose()
        {
            // Disposing the form here closes its window and stops it receiving further events from
            // the UI loop once the test is over.
            form.Dispose();
        }

        T Get<T>(string name) where T : Control
        {
            // Only direct children of the form are found by name; an unknown name gives null, and
            // a control of another type makes the cast throw.
            return (T)form.Controls[name];
        }

        void Step()
        {
            button.PerformClick();
            Assert.Equal("Pause Simulation", button.Text);
            Ui.Pump(() => button.Text == "Start Next Phase");
        }

        /// <summary>
        /// The field is read on every use, so a test always sees the form's current master.
        /// </summary>
        object Master { get { return Ui.Field(form, "master"); } }

        /// <summary>
        /// Pauses the running step as if only its last tick were left, and resumes it.
        /// </summary>
        void PauseBeforeLastTick(object phase, int howLong)
        {
            button.PerformClick();
            // The field is looked up on the phase's runtime type, so each phase class must declare
            // its own private howLong.
            phase.GetType().GetField("howLong", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(phase, howLong);
            button.PerformClick();
        }

        /// <summary>
        /// The paint scales by s, then moves by (20s, 10s) in scaled units.
        /// </summary>
        Point ToPicture(PointF p)
        {
            float s = (float)Ui.Field(form, "scaleF") * (float)Ui.Field(form, "skaleGrafika");
            // For example, with s = 0.5 the point (100, 200) maps to (0.5 × (100 + 10), 0.5 × (200
            // + 5)) = (55, 102).
            return new Point((int)(s * (p.X + 20 * s)), (int)(s * (p.Y + 10 * s)));
        }

        /// <summary>
        /// Raises the picture's Click with the MouseEventArgs that a real click carries.
        /// </summary>
        void ClickPicture(PointF p)
        {
            Point at = ToPicture(p);
            MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0);
            // OnClick is protected, so it is invoked by reflection; passing a MouseEventArgs lets
            // a handler that casts its EventArgs read the click's position.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Get<PictureBox>("pictureBox1"), new object[] { click });
        }

        List<String> Descr()
        {
            return (List<String>)Ui.Field(Master, "descr");
        }

        List<DrawPic> Pool()
        {
            return ((FirstPhaseObject)Ui.Field(Master, "firstObj")).elementi;
        }

        [Fact]
        public void Start_ShowsTitleControlsDnaAndSixRepressorsInThePool()
        {
            Assert.Equal("Simplified Simulation of Ribose Operon Expression", form.Text);
            Assert.Equal(new Size(1150, 680), form.ClientSize);
            Label title = Get<Label>("label1");
            Assert.Equal("Ова е регулација на оперонот на рибоза", title.Text);
            // The title must be horizontally centred in the client area to within one pixel.
            Assert.InRange(title.Left - (form.ClientSize.Width - title.Width) / 2, -1, 1);
            Assert.Equal("RbsR", Get<Label>("label4").Text);
            Assert.Equal("StartMove", button.Text);
            Assert.Equal("Continuous Play", Get<Button>("button2").Text);
            Assert.Equal(6m, Get<NumericUpDown>("numericUpDown1").Value);

            // The pool is the 3×4 grid of cells left of the DNA.
            List<DrawPic> pool = Pool();
            Assert.Equal(6, pool.Count);
            PictureBox picture = Get<PictureBox>("pictureBox1");
            using (Bitmap shot = new Bitmap(picture.Width, picture.Height))
            {
                picture.DrawToBitmap(shot, new Rectangle(Point.Empty, picture.Size));
                foreach (DrawPic d in pool)
                {
                    PointF c = d.getMidLoc();
                    // Each repressor's centre must lie inside the pool's grid, to the left of the
                    // DNA.
                    Assert.InRange(c.X, 0, 3 * Ui.CellWidth);
                    Assert.InRange(c.Y, 0, 4 * Ui.CellHeight);
                    Point at = ToPicture(c);
                    Color px = shot.GetPixel(at.X, at.Y);
                    // The pixel under each repressor's centre must be the repressor's colour, so
                    // the sprite is really painted where its position says.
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
            List<String> descr = Descr();
            List<String> labelText = (List<String>)Ui.Field(Master, "labelText");
            Label caption = Get<Label>("label1"), element = Get<Label>("label4");
            // Phase 1 has 3 steps, phase 2 has 6 and phase 3 has 5; each step shows its caption.
            Type[] phases = { typeof(FirstPhaseObject), typeof(SecondPhaseObject), typeof(ThirdPhaseObject) };
            int[] steps = { 3, 6, 5 };
            // Index 0 of the captions is never checked here: the first step shows entry 1, and i
            // reaches 14 after the last step of phase 3.
            int i = 1;
            for (int p = 0; p < 3; p++)
                for (int k = 0; k < steps[p]; k++, i++)
                {
                    Assert.IsType(phases[p], Ui.Field(Master, "currentPhase"));
                    Step();
                    Assert.Equal(descr[i], caption.Text);
                    Assert.Equal(labelText[i], element.Text);
                }
            // After 14 steps the current phase is the first one again, and the next two steps show
            // captions 1 and 2 as in the first cycle.
            Assert.IsType<FirstPhaseObject>(Ui.Field(Master, "currentPhase"));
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
                Ui.Settle();
                // The picture may use at most 93% of the width and 87% of the height. For 1000×900
                // that is 930×783, and at an aspect of about 1.899 the width limits, giving about
                // 930×490; for 1600×600 the height limits, giving about 991×522.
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
            Ui.Settle();
            // Going from 1600×600 to 900×600 must leave the picture's bounds exactly as they were.
            Assert.Equal(kept, picture.Bounds);

            ClickPicture(Pool()[0].getMidLoc());
            Assert.Equal("Pause Simulation", button.Text);
        }

        [Fact]
        public void Button_PausesTheRunningStepAndResumesIt()
        {
            FirstPhaseObject first = (FirstPhaseObject)Ui.Field(Master, "firstObj");
            PointF start = Pool()[0].getLoc();
            button.PerformClick();
            // After 200 ms the first repressor must have moved, and while paused it must not move
            // at all.
            Ui.Settle(200);
            button.PerformClick();
            Assert.Equal("Start Simulation", button.Text);
            PointF paused = Pool()[0].getLoc();
            Assert.NotEqual(start, paused);
            Ui.Settle(500);
            Assert.Equal(paused, Pool()[0].getLoc());

            button.PerformClick();
            Assert.Equal("Pause Simulation", button.Text);
            Ui.Pump(() => button.Text == "Start Next Phase");
            Assert.Equal(Descr()[1], Get<Label>("label1").Text);
            // Resumed, not set up again: each repressor that left the pool freed its cell once.
            int left = Pool().Count(d => d.getMidLoc().X > 3 * Ui.CellWidth);
            Assert.InRange(left, 1, 3);
            // The pool has 12 cells and 6 start occupied, so 6 are free; each repressor that left
            // adds exactly one free cell.
            Assert.Equal(6 + left, first.slobodniSpaces.Count);

            // A start while the step runs, or a resume when only its last tick is due, goes on
            // with the step and does not set it up again.
            button.PerformClick();
            // Calling startMove directly while the step already runs must not set the step up
            // again; the CRP list still has 4 elements when the step ends.
            first.startMove();
            PauseBeforeLastTick(first, 0);
            Ui.Pump(() => button.Text == "Start Next Phase");
            Assert.Equal(4, ((List<DrawPic>)Ui.Field(first, "elementiCrp")).Count);

            // Seven more steps bring the total to 9, so phases 1 and 2 are done and the next click
            // starts the first step of phase 3.
            for (int i = 3; i < 10; i++)
                Step();
            ThirdPhaseObject third = (ThirdPhaseObject)Ui.Field(Master, "thirdObj");
            button.PerformClick();
            // 800 ms in 15 ms ticks leaves -10 before the last tick.
            PauseBeforeLastTick(third, -10);
            Ui.Pump(() => button.Text == "Start Next Phase");
            // Of the 9 end places, each one taken by an rbsR element is no longer free.
            Assert.Equal(9 - ((List<DrawPic>)Ui.Field(third, "elementirbsR")).Count, ((List<int>)Ui.Field(third, "slobodniEndSpaces")).Count);
        }

        [Fact]
        public void PictureClick_OnTheNamedElementStartsTheStep()
        {
            PointF empty = new PointF(1500, 800);
            // A click on a point far from any element must not start a step.
            ClickPicture(empty);
            Ui.Settle(100);
            Assert.Equal("StartMove", button.Text);
            // Near the far corner of a 54×89 repressor, so that the click's mapping must be exact.
            ClickPicture(PointF.Add(Pool()[0].getLoc(), new SizeF(50, 85)));
            Assert.Equal("Pause Simulation", button.Text);
            Ui.Pump(() => button.Text == "Start Next Phase");
            // These two steps finish steps 2 and 3, so the next click starts step 4.
            Step();
            Step();
            // In the step after "CRP bind", any click starts it.
            ClickPicture(empty);
            Assert.Equal("Pause Simulation", button.Text);
            // The caption is checked right after the click, so it changes when a step starts, not
            // when it ends.
            Assert.Equal(Descr()[4], Get<Label>("label1").Text);
        }

        [Fact]
        public void ContinuousPlay_RunsStepsOnItsOwnUntilStopped()
        {
            Button play = Get<Button>("button2");
            Label caption = Get<Label>("label1");
            play.PerformClick();
            Assert.Equal("Stop Playing", play.Text);
            // While playing, the step button and the number box are hidden.
            Assert.False(button.Visible);
            Assert.False(Get<NumericUpDown>("numericUpDown1").Visible);
            Ui.Pump(() => caption.Text == Descr()[4]);

            play.PerformClick();
            Assert.Equal("Continuous Play", play.Text);
            Assert.True(button.Visible);
            Ui.Settle(1500);
            // After stopping, 1500 ms pass with the caption unchanged, so no new step was started.
            Assert.Equal(Descr()[4], caption.Text);

            // Turned on while a step runs, play lets that step end and goes on from there.
            button.PerformClick();
            play.PerformClick();
            Ui.Pump(() => caption.Text == Descr()[6]);
        }

        [Fact]
        public void NumberBox_RestartsWithThatManyRepressorsBeforeTheFirstStep()
        {
            NumericUpDown box = Get<NumericUpDown>("numericUpDown1");
            box.Value = 3;
            // Setting the box rebuilds the pool at once, before any step.
            Assert.Equal(3, Pool().Count);
            Step();
            Assert.False(box.Visible);
            Assert.Equal(Descr()[1], Get<Label>("label1").Text);
        }

        [Fact]
        public void HandOvers_PassTheBoundElementsOnAndRefillThePool()
        {
            FirstPhaseObject first = (FirstPhaseObject)Ui.Field(Master, "firstObj");
            SecondPhaseObject second = (SecondPhaseObject)Ui.Field(Master, "secondObj");
            for (int i = 0; i < 3; i++)
                Step();
            // After phase 1, the repressors missing from the pool are exactly the ones handed to
            // phase 2, and phase 2 keeps 4 minus that many CRP elements.
            int travelled = 6 - first.elementi.Count;
            Assert.InRange(travelled, 1, 3);
            Assert.Equal(travelled, second.elementirbsR.Count);
            Assert.Equal(4 - travelled, ((List<DrawPic>)Ui.Field(second, "elementicrP")).Count);

            for (int i = 3; i < 14; i++)
                Step();
            // The pool holds the repressors that stayed and the new ones, each in its own cell.
            Assert.True(first.elementi.Count > 6 - travelled);
            Assert.Equal(first.elementi.Count, first.zafateniSpaces.Count);
            Assert.Equal(12 - first.elementi.Count, first.slobodniSpaces.Count);
            for (int i = 0; i < first.elementi.Count; i++)
                Assert.Equal(first.zafateniSpaces[i], Ui.Cell(first.elementi[i]));
        }
    }
}
