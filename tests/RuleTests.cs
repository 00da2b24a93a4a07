using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace newBioinfProekt.Tests
{
    /// <summary>
    /// The sprite moves and fades, hit tests and pool placement that the steps rest on.
    /// </summary>
    public class RuleTests
    {
        static Bitmap Sprite(int width = 54, int height = 89)
        {
            Bitmap b = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(b))
                g.Clear(Color.Red);
            return b;
        }

        static FirstPhaseObject FirstPhase(int howMany)
        {
            return new FirstPhaseObject(new PictureBox(), 15, 6000, Sprite(), new Label(), 0, howMany);
        }

        /// <summary>
        /// A stage of 600 ms at 15 ms a tick: the phase timers step howLong / interval + 1 times.
        /// </summary>
        static void Travel(DrawPic d, PointF to, bool makeFlat, Action<PointF> eachStep)
        {
            d.setupTravelTo(to, 600, 15, makeFlat);
            for (int i = 0; i <= 40; i++)
            {
                d.makeStep();
                eachStep(d.getMidLoc());
            }
            Assert.Equal(to.X, d.getMidLoc().X, 1);
        }

        [Fact]
        public void Travel_EndsAtTheTargetCentre_UpDownAndFlat()
        {
            DrawPic d = new DrawPic(Sprite(), new PointF(100, 400));
            foreach (PointF to in new[] { new PointF(500, 120.5f), new PointF(300, 700.25f) })
            {
                Travel(d, to, false, p => { });
                Assert.Equal(to.Y, d.getMidLoc().Y, 1);
            }
            // A polymerase slides from its bind to its end at one height, the middle of its
            // start and end, even when it stopped a little off its strand.
            d.setMidLoc(new PointF(362.88f + 168.5f, 122.57f));
            Travel(d, new PointF(362.88f + 402.5f, 122.07f), true, p => Assert.Equal(122.32f, p.Y, 2));
        }

        [Fact]
        public void Fade_ClampsAlphaBothWays()
        {
            DrawPic d = new DrawPic(Sprite(10, 10), PointF.Empty);
            using (Bitmap canvas = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(canvas))
            {
                // Fading out, the silver band reaches full alpha and stays there.
                d.setupFade(600, 15, true);
                for (int i = 0; i < 50; i++)
                    d.makeFadeStep(true);
                d.Draw(g, true);
                Assert.Equal(Color.Silver.ToArgb(), canvas.GetPixel(5, 5).ToArgb());
                // Fading in, the band clears to alpha 0 and the image shows.
                d.setupFade(600, 15, false);
                for (int i = 0; i < 50; i++)
                    d.makeFadeStep(true);
                d.Draw(g, true);
                Assert.Equal(Color.Red.ToArgb(), canvas.GetPixel(5, 5).ToArgb());
            }
        }

        [Fact]
        public void TouchesAnyList_HitsOnlyInsideASpritesBounds()
        {
            PhaseObject phase = FirstPhase(0);
            List<DrawPic> one = new List<DrawPic> { new DrawPic(Sprite(), new PointF(100, 200)) };
            Assert.True(phase.touchesAnyList(one, new Point(120, 250)));
            Assert.False(phase.touchesAnyList(one, new Point(160, 250)));
            Assert.False(phase.touchesAnyList(new List<DrawPic>(), new Point(120, 250)));
        }

        [Fact]
        public void Placement_PutsEachRepressorInItsOwnFreeCell()
        {
            FirstPhaseObject first = FirstPhase(12);
            Assert.Empty(first.slobodniSpaces);
            Assert.Equal(Enumerable.Range(0, 12), first.zafateniSpaces.OrderBy(c => c));
            for (int i = 0; i < 12; i++)
                Assert.Equal(first.zafateniSpaces[i], Ui.Cell(first.elementi[i]));
        }
    }
}
