/*
 * Animates a sequence of stages with polymerase, rbsR, crP and arrow pictures on a control.
 * startMove prepares the current stage's fades or moves and starts a WinForms timer. Each tick
 * advances the pictures for that stage. When the stage's time budget runs out, the timer stops,
 * curentState moves to the next enum value and StateChanged is raised. The four polymerase slots
 * share index-aligned position lists and stop flags, and toDrawPoly holds the slots still on
 * screen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace newBioinfProekt
{
    class SecondPhaseObject : PhaseObject
    {

        List<DrawPic> elementiPoly;
        List<DrawPic> elementicrP;
        List<DrawPic> elementiStrelki;

        /// <summary>
        /// The control invalidated after every tick, so Draw is called for each animation frame.
        /// </summary>
        Control panela;
        Image rbsrReference;
        /// <summary>
        /// Given in multiples of the rbsR image width; setupPolyStart turns it into pixels in
        /// place, and every later position builds on that scaled value.
        /// </summary>
        float startDnaX;

        /// <summary>
        /// Index-aligned with the four polymerase slots; startRbsR has a fifth entry where
        /// addStrelkiNew stacks the extra rbsR copies.
        /// </summary>
        List<PointF> polyStarts, polyBinds, polyEnds, startStrelki, startRbsR;
        
        /// <summary>
        /// doFade has one flag per group, as read by the tick and Draw: 0 polymerase, 1 rbsR, 2
        /// crP, 3 arrows. stopPoly marks slots that hit an rbsR picture, or every slot once they
        /// are being hidden.
        /// </summary>
        List<bool> doFade, stopPoly;
        /// <summary>
        /// Slot indices still drawn and stepped; setupGoPolymerase drops the stopped ones.
        /// </summary>
        List<int> toDrawPoly;

        public States curentState
        {
            get;
            set;
        }

        System.EventHandler stateChanged;

        private System.Windows.Forms.Timer timer;
        
        /// <summary>
        /// Milliseconds left in the current stage, lowered by interval after each tick. It starts
        /// at -interval, and any value above -interval means a stage is still due to finish, which
        /// is how startMove tells a paused stage from a finished one.
        /// </summary>
        private int howLong;
        private int interval;

        /// <summary>
        /// Fixed seed 10 gives the same sequence on every run, so randomni repeats from run to run.
        /// </summary>
        Random getRandom;

        public override event EventHandler StateChanged
        {
            // Lock-free add: it combines with the last read delegate and retries if another thread
            // swapped the field in between.
            add
            {
                System.EventHandler handler;
                System.EventHandler current;
                current = this.stateChanged;
                do
                {
                    handler = current;
                    System.EventHandler combined = (System.EventHandler)System.Delegate.Combine(handler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.stateChanged, combined, handler);
                }
                while (current != handler);
            }
            // Removal uses the same compare-and-retry loop as add.
            remove
            {
                System.EventHandler handler;
                System.EventHandler current;
                current = this.stateChanged;
                do
                {
                    handler = current;
                    System.EventHandler removed = (System.EventHandler)System.Delegate.Remove(handler, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.stateChanged, removed, handler);
                }
                while (current != handler);
            }
        }

        int middleLab;

        Label nextLabel;

        /// <summary>
        /// Number of extra rbsR pictures placed at startRbsR[4], picked in the
        /// hidePolimeraseShowStrelki stage.
        /// </summary>
        public int randomni
        {
            get;
            set;

        }

        /// <summary>
        /// During tryPolimerase these are the pictures a moving polymerase is tested against.
        /// </summary>
        public List<DrawPic> elementirbsR
        {
            get;
            set;

        }

        /// <summary>
        /// setupPolyStart must run before the other setup calls, because it scales startDnaX and
        /// they add the scaled value to their X offsets.
        /// </summary>
        public SecondPhaseObject(Control p, int interval, int howLong, Image rbsr, float startDna,Label lab, int midleLab)
        {
            panela = p;
            rbsrReference = rbsr;
            startDnaX = startDna;

            this.howLong = -interval;

            getRandom = new Random(10);

            timer = new Timer();
            timer.Interval = interval;
            this.interval = interval;
            timer.Tick += new EventHandler(timerAllTick);

            setupPolyStart();
            setupPolyBinds();
            setupPolyEnds();
            setupStrelkiStarts();
            setupNewStarts();

            curentState = States.showPolimerase;
            
            doFade = new List<bool>() {  false, false, false,false };

            stopPoly = new List<bool>() {  false, false, false, false };

            toDrawPoly = new List<int>();

            elementiPoly = new List<DrawPic>();
            elementirbsR = new List<DrawPic>();
            elementicrP = new List<DrawPic>();
            elementiStrelki = new List<DrawPic>();

            middleLab = midleLab;
            nextLabel = lab;

        }

        /// <summary>
        /// Stages run in declared order because the tick advances with ++. startMove sets up
        /// nothing past hideStrelki, and startByClick rejects emptyState and down.
        /// </summary>
        public enum States { emptyState, showPolimerase, tryPolimerase, deleteUnnecessary, goPolimerase,
                            hidePolimeraseShowStrelki, hideStrelki, down };

        /// <summary>
        /// Resets the flags and empties every picture list, but leaves curentState and howLong
        /// unchanged.
        /// </summary>
        public void endTransition()
        {
            doFade = new List<bool>() { false, false, false,false };

            stopPoly = new List<bool>() { false, false, false, false };

            toDrawPoly = new List<int>();

            elementiPoly.Clear();
            elementirbsR.Clear();
            elementicrP.Clear();
            elementiStrelki.Clear();
        }

        public void setElementiRbsR(List<DrawPic> lis)
        {
            elementirbsR.AddRange(lis);
        }

        public void setElementiCrp(List<DrawPic> lis)
        {
            elementicrP.AddRange(lis);
        }

        public override void startMove()
        {

            // A running stage goes on, and one paused by stopMove still has its last tick due
            // (howLong > -interval), so the next call only resumes the timer and does not set up
            // the stage again.
            if (timer.Enabled || howLong > -interval)
            {
                timer.Start();
                return;
            }

            // down has no stage to set up.
            if (curentState > States.hideStrelki) return;

            if (curentState == States.showPolimerase)
            {
                // Each stage sets howLong first, because setupFade and setupTravelTo take it as
                // their duration.
                howLong = 450;
                MakePolymerase();
                setupFade(elementiPoly, false);

                doFade[0] = true;
                timer.Start();
            }else
            if (curentState == States.tryPolimerase)
            {

                howLong = 1650;

                // Every slot heads for its matching bind point; the tick stops any slot that meets
                // an rbsR picture on the way.
                addPolyBinds();
                
                doFade[0] = false;
                timer.Start();
            }else
            if (curentState == States.deleteUnnecessary)
            {
                howLong = 450;

                doFade[0] = true;
                // Fades out only the slots whose stopPoly flag was set by a hit during
                // tryPolimerase.
                setupFadeOnStopped(true);
                timer.Start();
            }else
            if (curentState == States.goPolimerase)
            {

                howLong = 1500;
                doFade[0] = false;
                // Drops stopped slots from toDrawPoly and sends the rest to polyEnds over the
                // stage time.
                setupGoPolymerase();              

                // crP and rbsR fade out while the polymerases travel. Flags 1 and 2 are both set,
                // so the tick and Draw treat both groups as fading.
                setupFade(elementicrP, true);
                doFade[1] = true;
                setupFade(elementirbsR, true);
                doFade[2] = true;
                timer.Start();
            }else
            if (curentState == States.hidePolimeraseShowStrelki)
            {
                howLong = 450;

                // The old crP and rbsR pictures go first, then addStrelkiNew fills elementirbsR
                // again.
                elementicrP.Clear();
                elementirbsR.Clear();
                      

                // Random.Next excludes its upper bound. With four polymerases this gives 3 or 4,
                // and with none it gives 0.
                randomni = getRandom.Next(elementiPoly.Count > 0 ? elementiPoly.Count - 1 : 0, elementiPoly.Count + 1);
                addStrelkiNew(randomni);

                doFade[0] = doFade[1] = doFade[3] = true;
                // Marking every slot stopped makes setupFadeOnStopped, the tick and Draw fade all
                // polymerases still drawn.
                stopPoly = new List<bool>() { true, true, true, true };

                setupFadeOnStopped(true);
                // The new rbsR pictures and the arrows get false, the same value showPolimerase
                // uses for pictures that first appear.
                setupFade(elementirbsR, false);

                setupFade(elementiStrelki, false);

                timer.Start();
            }else
            if (curentState == States.hideStrelki)
            {
                howLong = 450;

                // Only the arrow flag stays on, so rbsR and polymerase pictures are drawn without
                // fading.
                doFade = new List<bool>() { false, false, false, true };

                setupFade(elementiStrelki, true);

                timer.Start();
            }
        }
        
        void MakePolymerase()
        {
            // One polymerase per start position. toDrawPoly then lists indices 0 to 3, matching
            // the four entries of polyStarts.
            Image poly = Properties.Resources.newPolymerase;

            foreach (PointF p in polyStarts)
            {
                elementiPoly.Add(new DrawPic(poly, p));
            }

            toDrawPoly = new List<int>() { 0, 1, 2, 3 };

        }
        void addPolyBinds()
        {
            for (int i = 0; i < polyBinds.Count; i++)
            {
                elementiPoly[i].setupTravelTo(polyBinds[i], howLong, interval, false);
            }
        }

        /// <summary>
        /// Adds one outStrelka at a fixed offset from the DNA start, then an arrow and an rbsR for
        /// each drawn slot, then Gore more rbsR on startRbsR[4]. Example: two drawn slots and Gore
        /// 3 give 3 arrows and 5 rbsR pictures.
        /// </summary>
        void addStrelkiNew(int Gore)
        {
            Image strelka = Properties.Resources.Strelka;
            Image rbsR = rbsrReference;
            PointF locTemp = new PointF();

            PointF rbr = new PointF(startDnaX + 8.564815f * rbsrReference.Width, 0);

            DrawPic lolPls = new DrawPic(Properties.Resources.outStrelka, rbr);
            elementiStrelki.Add(lolPls);

            foreach (int i in toDrawPoly)
            {

                DrawPic o = new DrawPic(strelka, locTemp);
                // setMidLoc moves the picture so its center sits on the slot's arrow position.
                o.setMidLoc(startStrelki[i]);
                elementiStrelki.Add(o);

                DrawPic l = new DrawPic(rbsR, locTemp);
                l.setMidLoc(startRbsR[i]);
                elementirbsR.Add(l);
            }

            for (int i = 0; i < Gore; i++)
            {
                DrawPic l = new DrawPic(rbsR, locTemp);
                l.setMidLoc(startRbsR[4]);
                elementirbsR.Add(l);
            }

        }

        /// <summary>
        /// Sets a fade on drawn slots that are flagged stopped; unflagged slots keep moving
        /// unaffected.
        /// </summary>
        void setupFadeOnStopped(bool seGubi)
        {
            foreach (int i in toDrawPoly)
                if (stopPoly[i])
                    elementiPoly[i].setupFade(howLong, interval, seGubi);
        }

        void setupGoPolymerase()
        {
            // Remove takes a value, so this deletes slot number i wherever it sits in toDrawPoly.
            // An index already absent is left as is.
            for (int i = 0; i < stopPoly.Count; i++)
                if (stopPoly[i])
                    toDrawPoly.Remove(i);

            foreach (int i in toDrawPoly)
                elementiPoly[i].setupTravelTo(polyEnds[i], howLong, interval, true);
        }

        /// <summary>
        /// Only the branch for the current state runs. The stage ends on the first tick where
        /// howLong is at or below zero, and that tick still draws. Example: howLong 450 and
        /// interval 50 give ten ticks, 450 down to 0.
        /// </summary>
        private void timerAllTick(object sender, EventArgs e)
        {

            if (curentState == States.tryPolimerase)
            {

                for (int i = 0; i < elementiPoly.Count; i++)
                {
                    // A slot is tested only until its first hit; after that it keeps stepping
                    // along the return path set in touchesAny.
                    if (!stopPoly[i])
                        touchesAny(i);

                    elementiPoly[i].makeStep();
                }
            }else
            if (curentState == States.showPolimerase)
            {
                for (int i = 0; i < elementiPoly.Count; i++)
                {
                    elementiPoly[i].makeFadeStep(doFade[0]);
                }
            }else
            if (curentState == States.deleteUnnecessary)
            {
                for (int i = 0; i < elementiPoly.Count; i++)
                {
                    if(stopPoly[i])
                        elementiPoly[i].makeFadeStep(doFade[0]);
                }              
            }else
            if(curentState == States.goPolimerase)
            {

                foreach (int i in toDrawPoly)
                    elementiPoly[i].makeStep();

                foreach (DrawPic i in elementirbsR)
                    i.makeFadeStep(doFade[1]);

                foreach (DrawPic p in elementicrP)
                    p.makeFadeStep(doFade[2]);
            }else
            if (curentState == States.hidePolimeraseShowStrelki)
            {
                
                foreach (int i in toDrawPoly)
                {
                    if (stopPoly[i])
                        elementiPoly[i].makeFadeStep(doFade[0]);
                }

                foreach (DrawPic i in elementirbsR)
                    i.makeFadeStep(doFade[1]);

                foreach (DrawPic p in elementiStrelki)
                    p.makeFadeStep(doFade[3]);


            }
            else
            if (curentState == States.hideStrelki)
            {
                foreach (DrawPic p in elementiStrelki)
                    p.makeFadeStep(doFade[3]);
            }

            if (howLong <= 0)
            {
                timer.Stop();

                // The state advances before the event, so handlers see the next stage. howLong is
                // still above -interval at this point, so a startMove called from a handler only
                // restarts the timer.
                curentState++;
                
                OnStateChanged(EventArgs.Empty);
            }
            
            // Passing true also repaints the panel's child controls.
            panela.Invalidate(true);

            howLong -= interval;
        }

        /// <summary>
        /// Stops at the first rbsR that overlaps. On a hit, it flags the slot and sends the
        /// polymerase back toward its start point over the remaining stage time.
        /// </summary>
        bool touchesAny(int i)
        {
            DrawPic loc = elementiPoly[i];
            RectangleF locationOfLoc = loc.getBoundRect();

            foreach (DrawPic p in elementirbsR)
            {
                RectangleF locationp = loc.getBoundRect();

                if (locationp.IntersectsWith(p.getBoundRect()))
                {
                    stopPoly[i] = true;

                    PointF start = polyStarts[i];
                    // The start point is shifted by half the picture's width and height before the
                    // return move is set.
                    start.X += locationOfLoc.Width/2;
                    start.Y += locationOfLoc.Height / 2;
                    loc.setupTravelTo(start, howLong, interval, false);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Example: startDnaX 2 with a 54 by 89 rbsR image gives startDnaX 108, and slot 1 lands at
        /// (108, 202.79).
        /// </summary>
        private void setupPolyStart()
        {
            // Scaled in place, so this must run once and before the other setup methods.
            startDnaX *= rbsrReference.Width;

            polyStarts = new List<PointF>();
            polyStarts.Add(new PointF(0, 0));
            polyStarts.Add(new PointF(0, 202.79f));
            polyStarts.Add(new PointF(0, 372.58f));
            polyStarts.Add(new PointF(0, 537.83f));

            for (int p = 0; p < polyStarts.Count; p++)
            {
                PointF loc = polyStarts[p];
                polyStarts[p] = new PointF(startDnaX + loc.X / 54 * rbsrReference.Width,
                                    loc.Y / 89 * rbsrReference.Height);
            }
        }

        /// <summary>
        /// Same scaling as polyStarts: X is divided by 54 and Y by 89, then multiplied by the image
        /// width and height. With a 54-wide image, X becomes startDnaX plus 168.5.
        /// </summary>
        private void setupPolyBinds()
        {

            polyBinds = new List<PointF>();
            polyBinds.Add(new PointF(168.5f, 122.07f));
            polyBinds.Add(new PointF(168.5f, 292.07f));
            polyBinds.Add(new PointF(168.5f, 458.07f));
            polyBinds.Add(new PointF(168.5f, 628.07f));

            for (int p = 0; p < polyBinds.Count; p++)
            {
                PointF loc = polyBinds[p];
                polyBinds[p] = new PointF(startDnaX + loc.X / 54 * rbsrReference.Width,
                                    loc.Y / 89 * rbsrReference.Height);
            }
        }

        /// <summary>
        /// End points of the goPolimerase move, sharing the Y values of the bind points so slots
        /// move only horizontally.
        /// </summary>
        private void setupPolyEnds()
        {

            polyEnds = new List<PointF>();
            polyEnds.Add(new PointF(402.5f, 122.07f));
            polyEnds.Add(new PointF(402.5f, 292.07f));
            polyEnds.Add(new PointF(402.5f, 458.07f));
            polyEnds.Add(new PointF(402.5f, 628.07f));

            for (int p = 0; p < polyEnds.Count; p++)
            {
                PointF loc = polyEnds[p];
                polyEnds[p] = new PointF(startDnaX + loc.X / 54 * rbsrReference.Width,
                                    loc.Y / 89 * rbsrReference.Height);
            }
        }

        /// <summary>
        /// Arrow centers for each slot, used by addStrelkiNew.
        /// </summary>
        private void setupStrelkiStarts()
        {
            startStrelki = new List<PointF>();
            startStrelki.Add(new PointF(508.73f, 181.86f));
            startStrelki.Add(new PointF(508.73f, 351.65f));
            startStrelki.Add(new PointF(508.73f, 517.83f));
            startStrelki.Add(new PointF(508.73f, 687.61f));

            for (int p = 0; p < startStrelki.Count; p++)
            {
                PointF loc = startStrelki[p];
                startStrelki[p] = new PointF(startDnaX + loc.X / 54 * rbsrReference.Width,
                                    loc.Y / 89 * rbsrReference.Height);
            }
        }

        /// <summary>
        /// rbsR centers for each slot, plus one shared point for the randomni extra copies.
        /// </summary>
        private void setupNewStarts()
        {
            startRbsR = new List<PointF>();
            startRbsR.Add(new PointF(576.81f, 181.86f));
            startRbsR.Add(new PointF(576.81f, 351.65f));
            startRbsR.Add(new PointF(576.81f, 517.83f));
            startRbsR.Add(new PointF(576.81f, 687.61f));
            startRbsR.Add(new PointF(576.81f, 44.50f));

            for (int p = 0; p < startRbsR.Count; p++)
            {
                PointF loc = startRbsR[p];
                startRbsR[p] = new PointF(startDnaX + loc.X / 54 * rbsrReference.Width,
                                    loc.Y / 89 * rbsrReference.Height);
            }
        }

        /// <summary>
        /// Sets a fade on every item with the current howLong as its duration, so howLong must
        /// already be set for the stage.
        /// </summary>
        void setupFade(List<DrawPic> elementi, bool seGubi)
        {
            foreach (var item in elementi)
            {
                item.setupFade(howLong, interval, seGubi);
            }
        }
        
        /// <summary>
        /// Leaves howLong untouched, so the next startMove resumes this stage instead of setting it
        /// up again.
        /// </summary>
        public override void stopMove()
        {
            timer.Stop();
        }

        /// <summary>
        /// Later groups paint over earlier ones. A polymerase is drawn fading when the group flag
        /// or its own stop flag is set.
        /// </summary>
        public override void Draw(Graphics g)
        {

            foreach (var item in elementirbsR)
            {
                item.Draw(g, doFade[1]);
            }

            foreach (var item in elementicrP)
            {
                item.Draw(g, doFade[2]);
            }

            // Only slots listed in toDrawPoly are drawn, so slots dropped in goPolimerase vanish.
            foreach (int i in toDrawPoly)
            {
                DrawPic Temp = elementiPoly[i];
                Temp.Draw(g, doFade[0] | stopPoly[i]);
            }

            foreach (var item in elementiStrelki)
            {
                item.Draw(g, doFade[3]);
            }

        }

        protected virtual void OnStateChanged(EventArgs e)
        {
            // Copies the delegate first, so a handler removed by another thread between the check
            // and the call cannot leave it null.
            EventHandler handler = stateChanged;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Clears only the rbsR pictures; the other lists and flags stay as they are.
        /// </summary>
        public void prepareTransition()
        {
            elementirbsR.Clear();
        }

        /// <summary>
        /// Any click counts in showPolimerase. From tryPolimerase to hidePolimeraseShowStrelki, the
        /// click must hit a polymerase picture. In hideStrelki it must hit an arrow. Other states
        /// return false.
        /// </summary>
        public override bool startByClick(Point p)
        {

            if (curentState == States.showPolimerase)
                return true;


            if (curentState == States.tryPolimerase)
            {
                if (touchesAnyList(elementiPoly, p))
                    return true;
            }
            else
            if (curentState == States.deleteUnnecessary)
            {
                if (touchesAnyList(elementiPoly, p))
                    return true;
            }
            else
            if (curentState == States.goPolimerase)
            {
                if (touchesAnyList(elementiPoly, p))
                    return true;
            }
            else
            if (curentState == States.hidePolimeraseShowStrelki)
            {
                if (touchesAnyList(elementiPoly, p))
                    return true;
            }
            else
            if (curentState == States.hideStrelki)
            {
                if (touchesAnyList(elementiStrelki,p))
                    return true;
            }
            return false;
        }
    }
}
