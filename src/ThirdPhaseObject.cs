/*
 * Runs a timed animation one stage at a time. Each startMove call prepares the current States
 * value and starts a Forms timer. Each tick moves or fades DrawPic elements and counts howLong
 * down; once it runs out, the tick advances curentState by one and raises StateChanged. The rbsR
 * elements come in through setElementiRbsR and travel to random grid slots; ribose elements then
 * appear, travel onto the rbsR elements with the same index and fade out with them, and new
 * elements fade in at random start slots, one per unpaired rbsR. Draw layers all lists onto the
 * panel each tick invalidates, and endTransition empties the lists for a new run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace newBioinfProekt
{
    class ThirdPhaseObject :PhaseObject
    {
        /// <summary>
        /// Stages run in declared order because each finished stage adds one to curentState;
        /// goUpActually only marks that every stage is done.
        /// </summary>
        public enum States { emptyState, goRbsR, showRibose, matchRibose, disapearMatched, reapearNew, goUpActually };

        public override event EventHandler StateChanged;
        private Timer timer;
        private Random getRandom;
        /// <summary>
        /// howLong is the time left in the current stage, reduced by interval after each tick; the
        /// constructor sets it to -interval so that the first startMove sets up a stage instead of
        /// resuming one.
        /// </summary>
        private int howLong, interval;
        private Control panela;
        /// <summary>
        /// Both values are multiplied by the rbsR image width in the constructor, so they are pixel
        /// offsets from then on.
        /// </summary>
        private float startDnaX = (float)6.72, startRect = (float)17.83;
        /// <summary>
        /// Scales the rbsR image size into one grid cell, which gives both elemSize and centerPoint
        /// (half a cell).
        /// </summary>
        private static float rbsRatioX = 2.28f, rbsRatioY = 2.07f;
        private Image rbsrReference;
        private List<PointF> riboseStarts;
        private List<DrawPic> elementiRibose;
        private List<DrawPic> elementirbsR;
        private List<DrawPic> elementiStrelka;
        /// <summary>
        /// Index 0 is the fade flag passed for rbsR and new elements, index 1 the one for ribose
        /// elements.
        /// </summary>
        private List<bool> doFade;
        /// <summary>
        /// Grid slots 3 to 11 not yet handed out as end locations; each slot is used once until
        /// fillSlobodni refills the list.
        /// </summary>
        private List<int> slobodniEndSpaces;
        private List<PointF> startRiboseLocations;
        private PointF bindRiboseLocation;
        private int kolkuNew;
        private PointF centerPoint;
        private SizeF elemSize;
        private Label nextLabel;
        private int middleLab;

        public States curentState { get; set; }
        public List<DrawPic> elementiNew { get; set; }
        /// <summary>
        /// getRandomStartLocation draws from this list, which this class never creates, so it has
        /// to be assigned before the reapearNew stage.
        /// </summary>
        public List<int> slobodniStartSpaces { get; set; }
        public List<int> zafateniStartSpaces { get; set; }
        /// <summary>
        /// Number of ribose elements made in showRibose; it must not exceed the rbsR count, because
        /// ribose i is paired with rbsR i.
        /// </summary>
        public int randomniRbsR { get; set; }

        public ThirdPhaseObject(Control p, int interval, int howLong, Image rbsR, Label lab,int midleLab)
        {
            panela = p;
            centerPoint = new PointF(ThirdPhaseObject.rbsRatioX * rbsR.Width / 2, ThirdPhaseObject.rbsRatioY * rbsR.Height / 2);
            elemSize=new SizeF(ThirdPhaseObject.rbsRatioX * rbsR.Width,ThirdPhaseObject.rbsRatioY * rbsR.Height);
            timer=new Timer();
            timer.Interval=interval;
            this.interval=interval;
            this.howLong = -interval;
            elementiRibose = new List<DrawPic>();
            elementirbsR = new List<DrawPic>();
            elementiNew = new List<DrawPic>();
            elementiStrelka = new List<DrawPic>();
            fillSlobodni();
            timer.Tick+=new EventHandler(timerAllTick);
            // The fixed seed makes slot choices and offsets repeat identically on every run.
            getRandom = new Random(1);
            rbsrReference = rbsR;
            // Scaling must happen before makeStartRiboseLocations, which adds startDnaX to each
            // start location.
            startDnaX *= rbsrReference.Width;
            startRect *= rbsrReference.Width;
            makeStartRiboseLocations();
            makeBindRiboseLocation();
            curentState = States.goRbsR;
            doFade = new List<bool>() { false, false };
            middleLab = midleLab;
            nextLabel = lab;
        }
        /// <summary>
        /// Resets the lists, the fade flags and the end slots for a new run; curentState, the start
        /// slot lists and the arrow list are left as they are.
        /// </summary>
        public void endTransition()
        {
            elementiRibose.Clear();
            elementirbsR.Clear();
            elementiNew.Clear();
            doFade = new List<bool>() { false, false };
            fillSlobodni();
        }
        /// <summary>
        /// Appends in the given order, and that order decides which rbsR each ribose is paired
        /// with.
        /// </summary>
        public void setElementiRbsR(List<DrawPic> lis)
        {
            this.elementirbsR.AddRange(lis);
        }
        public override void startMove()
        {
            // This keeps a running stage going and resumes one paused by stopMove while its last
            // tick is still due. A finished stage leaves howLong at -interval or below, so it
            // falls through to set up the next stage.
            if (timer.Enabled || howLong > -interval)
            { timer.Start();return; }
            // goUpActually has no stage to set up, so the call does nothing.
            if (curentState > States.reapearNew)
            {
                return;
            }
            if (curentState == States.goRbsR)
            {
                // howLong is set before setupEndLocations because it is used as the travel
                // duration.
                howLong = 800;
                setupEndLocations();
                timer.Start();
            }
            else if (curentState == States.showRibose)
            {
                howLong = 150 * 3;
                PointF pointa = new PointF(startDnaX + (float)7.453704 * rbsrReference.Width, 0);
                DrawPic pic = new DrawPic(Properties.Resources.outStrelka, pointa);
                elementiStrelka.Add(pic);
                // All ribose elements start at the same point and only separate in matchRibose.
                setupStartRibose(randomniRbsR);
                doFade[1] = true;
                setupFade(elementiRibose,false);
                setupFade(elementiStrelka, false);
                timer.Start();
            }
            else if (curentState == States.matchRibose)
            {
                // With interval 50 this stage ends on the tick where howLong is -5, so howLong is
                // left at -55, still at or below -interval.
                howLong = 795;
                doFade[1] = false;
                setupMatch();
                setupFade(elementiStrelka, true);
                timer.Start();
            }
            else if (curentState == States.disapearMatched)
            {
                howLong = 150 * 3;
                elementiStrelka.Clear();
                doFade[0] = doFade[1] = true;
                setupFade(elementiRibose, true);
                setupFade(elementirbsR, true);
                timer.Start();
            }
            else if (curentState == States.reapearNew)
            {
                howLong = 150 * 5;
                // Must be computed before setupMovetoLeft and before the ribose list is cleared,
                // since both use its count: 5 rbsR and 3 ribose give 2 new elements, the first 3
                // rbsR are removed and 2 remain.
                kolkuNew = elementirbsR.Count-elementiRibose.Count;
                setupMovetoLeft();
                elementiRibose.Clear();
                setupFade(elementiNew, false);
                timer.Start();
            }
        }
        /// <summary>
        /// Removes the rbsR that were paired with ribose elements, always taken from the front,
        /// then adds kolkuNew new elements from the rbsR image at random start slots.
        /// </summary>
        private void setupMovetoLeft()
        {
            for (int i = 0; i < elementiRibose.Count;i++)
            {
                elementirbsR.RemoveAt(0);
            }
            Image refa = rbsrReference;
            PointF ziro = new PointF(0, 0);
            for (int i = 0; i < kolkuNew; i++)
            {
                DrawPic pik = new DrawPic(refa, ziro);
                pik.setMidLoc(getRandomStartLocation());
                elementiNew.Add(pik);
            }
        }
        /// <summary>
        /// The step for the current state runs before the end check, so the final tick still moves
        /// or fades the old stage. With howLong 800 and interval 50 there are 17 ticks, and the
        /// stage ends on the tick where howLong is 0.
        /// </summary>
        private void timerAllTick(object sender, EventArgs e)
        {
            if(curentState==States.goRbsR)
                for (int i = 0; i < elementirbsR.Count; i++)
                    elementirbsR[i].makeStep();
            else if (curentState == States.showRibose)
            {
                for(int i=0;i<elementiRibose.Count;i++)
                    elementiRibose[i].makeFadeStep(doFade[1]);
                for (int i = 0; i < elementiStrelka.Count;i++)
                    elementiStrelka[i].makeFadeStep(doFade[1]);
            }
            else if (curentState == States.matchRibose)
            {
                for(int i=0;i<elementiRibose.Count;i++)
                    elementiRibose[i].makeStep();
                for (int i = 0; i < elementiStrelka.Count; i++)
                    elementiStrelka[i].makeFadeStep(true);
            }
            else if (curentState == States.disapearMatched)
            {
                for (int i = 0; i < elementiRibose.Count; i++)
                    elementiRibose[i].makeFadeStep(doFade[1]);
                // The loop bound is the ribose count, so only the paired rbsR take fade steps in
                // this stage.
                for (int i = 0; i < elementiRibose.Count; i++)
                    elementirbsR[i].makeFadeStep(doFade[0]);
            }
            else if (curentState == States.reapearNew)
            {
                for (int i = 0; i < elementirbsR.Count; i++)
                    elementirbsR[i].makeFadeStep(doFade[0]);
                foreach (DrawPic pic in elementiNew)
                    pic.makeFadeStep(doFade[0]);
            }
            if (howLong <= 0)
            {
                timer.Stop();
                // The state is advanced before the event is raised, so handlers see the next stage
                // and can call startMove to set it up.
                curentState = curentState + 1;
                OnStateChanged(EventArgs.Empty);
            }
            panela.Invalidate(true);
            // After the final tick this leaves howLong at -interval or below, which is what
            // startMove checks to tell a finished stage from a paused one.
            howLong -= interval;
        }
        public override void stopMove()
        {
            timer.Stop();
        }
        /// <summary>
        /// Slot numbers map to a three-column grid, so slot 7 is column 1, row 2. The point is
        /// offset by 0.4 to 0.6 of half a cell across and 0.46 to 0.54 of half a cell down. The
        /// chosen slot moves to zafateniStartSpaces; with no free slot the indexing throws.
        /// </summary>
        public PointF getRandomStartLocation()
        {
            int index = getRandom.Next(slobodniStartSpaces.Count);
            int spot = slobodniStartSpaces[index];
            slobodniStartSpaces.RemoveAt(index);
            zafateniStartSpaces.Add(spot);
            int x = spot % 3, y = spot / 3;
            PointF startBeginning = new PointF(x * elemSize.Width, y * elemSize.Height);
            float deltaX = ((float)getRandom.NextDouble() * 0.2f + 0.4f) * centerPoint.X;
            float deltaY = ((float)getRandom.NextDouble() * 0.08f + 0.46f) * centerPoint.Y;
            PointF ret = new PointF(startBeginning.X + deltaX, startBeginning.Y + deltaY);
            return ret;
        }
        /// <summary>
        /// Only slots 3 to 11 exist, so end points lie in rows 1 to 3, shifted right by startRect
        /// and offset by 0.2 to 0.8 of half a cell. This allows at most nine calls between refills.
        /// </summary>
        public PointF getRandomEndLocation()
        {
            int index = getRandom.Next(slobodniEndSpaces.Count);
            int spot = slobodniEndSpaces[index];
            slobodniEndSpaces.RemoveAt(index);
            int x = spot%3, y=spot/3;
            PointF endBeginning = new PointF(startRect + x * elemSize.Width, y * elemSize.Height);
            float deltaX = ((float)getRandom.NextDouble() * 0.6f + 0.2f) * centerPoint.X;
            float deltaY = ((float)getRandom.NextDouble() * 0.6f + 0.2f) * centerPoint.Y;
            PointF ret = new PointF(endBeginning.X + deltaX, endBeginning.Y + deltaY);
            return ret;
        }
        public void setupEndLocations()
        {
            foreach (DrawPic pic in elementirbsR)
                pic.setupTravelTo(getRandomEndLocation(), howLong, interval,false);
        }
        /// <summary>
        /// Sends ribose i to the midpoint of rbsR i minus the binding offset, so each ribose lands
        /// on its partner.
        /// </summary>
        private void setupMatch()
        {
            for (int i = 0; i < elementiRibose.Count; i++)
            {
                PointF locOfBind = elementirbsR[i].getMidLoc();
                locOfBind.X -= bindRiboseLocation.X;
                locOfBind.Y -= bindRiboseLocation.Y;
                elementiRibose[i].setupTravelTo(locOfBind, howLong, interval,false);
            }
        }
        private void fillSlobodni()
        {
            slobodniEndSpaces = new List<int>();
            for (int i = 3; i < 12; i++)
                slobodniEndSpaces.Add(i);
        }
        private void setupStartRibose(int howMany)
        {
            Image refa = Properties.Resources.riboseFinal;
            for (int i = 0; i < howMany; i++)
            {
                elementiRibose.Add(new DrawPic(refa,startRiboseLocations[0]));
            }
        }
        /// <summary>
        /// The start point is given in a 54 by 89 unit frame and scaled to the rbsR image size,
        /// then shifted right by startDnaX.
        /// </summary>
        private void makeStartRiboseLocations()
        {
            startRiboseLocations = new List<PointF>();
            startRiboseLocations.Add(new PointF((float)466.41, 0));
            for (int i = 0; i < startRiboseLocations.Count; i++)
            {
                PointF loc=startRiboseLocations[i];
                startRiboseLocations[i] = new PointF(startDnaX + loc.X / 54 * rbsrReference.Width, loc.Y / 89 * rbsrReference.Height);
            }
        }
        /// <summary>
        /// Uses the same 54 by 89 frame as the start locations, but without the startDnaX shift,
        /// since it is a relative offset.
        /// </summary>
        private void makeBindRiboseLocation()
        {
            bindRiboseLocation = new PointF((float)3.31, (float)27.78);
            PointF prev = bindRiboseLocation;
            bindRiboseLocation = new PointF(prev.X / 54 * rbsrReference.Width, prev.Y / 89 * rbsrReference.Height);
        }
        private void setupFade(List<DrawPic> elementi,bool seGubi)
        {
            foreach (DrawPic pic in elementi)
                pic.setupFade(howLong, interval,seGubi);
        }
        /// <summary>
        /// Layers from back to front: new elements, paired rbsR, ribose on top of their partners,
        /// unpaired rbsR, then the arrows.
        /// </summary>
        public override void Draw(Graphics g)
        {
            foreach (DrawPic pic in elementiNew)
                pic.Draw(g,doFade[0]);


            for(int i=0;i<elementiRibose.Count;i++)
                elementirbsR[i].Draw(g,doFade[0]);


            foreach (DrawPic pic in elementiRibose)
                pic.Draw(g, doFade[1]);

            for (int i = elementiRibose.Count; i < elementirbsR.Count; i++)
                elementirbsR[i].Draw(g, doFade[0]);

            for (int i = 0; i < elementiStrelka.Count; i++)
                elementiStrelka[i].Draw(g, true);
        }
        protected virtual void OnStateChanged(EventArgs e)
        {
            if (StateChanged != null)
                StateChanged(this, e);
        }
        /// <summary>
        /// Returns true only when the point touches the list that the current stage animates; in
        /// emptyState and goUpActually it always returns false.
        /// </summary>
        public override bool startByClick(Point p)
        {
            if (curentState == States.goRbsR && touchesAnyList(elementirbsR, p))
                return true;
            if (curentState == States.showRibose && touchesAnyList(elementirbsR, p))
                return true;
            if (curentState == States.matchRibose && touchesAnyList(elementiRibose,p))
                return true;
            if (curentState == States.disapearMatched && touchesAnyList(elementiRibose, p))
                return true;
            if (curentState == States.reapearNew && touchesAnyList(elementirbsR,p))
                return true;
            return false;
        }
    }
}
