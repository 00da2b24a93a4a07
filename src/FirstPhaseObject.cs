/*
 * Animates one phase of a scene on a WinForms timer: rbsR images scattered over a 3-by-4 grid
 * travel to DNA positions, then four CRP images are shown with a fade, and those whose DNA
 * position is still free travel to CRP activator points while the rest fade out. Each startMove
 * call runs one state. The tick handler steps the DrawPic objects, repaints the panel and, when
 * the state's time budget runs out, advances curentState and raises StateChanged. setDnaInhib and
 * setCrpActivator must supply at least four points before the moves start, and prepareTransition
 * then hands the placed elements on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace newBioinfProekt
{
    class FirstPhaseObject : PhaseObject
    {
        Timer timer;
        /// <summary>
        /// Remaining time of the current state in milliseconds, lowered by interval on every tick;
        /// a value of -interval or less means no state is pending.
        /// </summary>
        private int howLong;
        private int interval;
        /// <summary>
        /// Scale factors that turn the rbsR image size into the size of one grid cell (elemSize).
        /// </summary>
        private static float rbsRatioX = 2.28f;
        private static float rbsRatioY = 2.07f;
        private List<DrawPic> elementiCrp;
        
        Control panela;
        Graphics grafika;

        public Image rbsrReference;

        PointF centerPoint;
        private SizeF elemSize;

        /// <summary>
        /// Seeded with a fixed value, so the same sequence of calls gives the same layouts and
        /// counts on every run.
        /// </summary>
        private Random getRandom;

        
        private List<PointF> dnaInhibLocations;
        private List<PointF> crpActivator;
        /// <summary>
        /// Number of rbsR elements sent to DNA in setupRbsRMove; the remaining 4 - kolkurbsR DNA
        /// positions go to CRPs.
        /// </summary>
        private int kolkurbsR;
        /// <summary>
        /// DNA position indices still unclaimed; rbsR moves remove entries and the CRP move uses
        /// what is left, so no position is taken twice.
        /// </summary>
        private List<int> poziciiDna;
        private List<DrawPic> toDelete;
        private bool doFade;

        private Label nextLabel;
        private int middleLab;

        public List<DrawPic> elementi { get; set; }
        public List<int> slobodniSpaces { get; set; }
        public List<int> zafateniSpaces { get; set; }
        public States curentState { get; set; }
         
        

        /// <summary>
        /// Order matters: the tick handler advances states with ++ and startMove compares with
        /// &gt;, so moveRbsr, showCrp and moveCrp run in declaration order.
        /// </summary>
        public enum States
        {
            startState,
            moveRbsr,
            showCrp,
            moveCrp,
            showPolimerase

        }


        public override event EventHandler StateChanged;

        float startCrpX = 5.67f;
        float crpWidth = 1.06f;

        public List<DrawPic> transferCrp { get; set; }
        public List<DrawPic> transferRbsR { get; set; }

        public FirstPhaseObject(Control p, int interval, int howLong, 
            Image rbsR, Label lab, int midleLab, int howMany = 0)
        {
            elemSize = new SizeF((rbsRatioX) * rbsR.Width, (rbsRatioY) * rbsR.Height);
            centerPoint = new PointF((rbsRatioX) * rbsR.Width / 2, (rbsRatioY) * rbsR.Height / 2);
            
            panela = p;

            timer = new Timer();
            timer.Interval = interval;

            this.interval = interval;
            // Starting at -interval makes the first startMove set up the moveRbsr state instead of
            // just starting the timer.
            this.howLong = -interval;

            elementi = new List<DrawPic>();
            elementiCrp = new List<DrawPic>();
            
            timer.Tick += new EventHandler(timerAllTick);
            getRandom = new Random(10);
            
            rbsrReference = rbsR;
            
            // Converts these ratios into pixels once, relative to the rbsR image width.
            startCrpX *= rbsrReference.Width;
            crpWidth *= rbsrReference.Width;


            fillSlobodni();
            zafateniSpaces = new List<int>();
            // howMany must be at most 12, the number of grid slots; with no slot left, the index
            // into slobodniSpaces throws.
            setupStartLocations(howMany);
            curentState = States.moveRbsr;
            doFade = false;
            middleLab = midleLab;
            nextLabel = lab;
            
        }
      
        public override void startMove()
        {
            // A running phase goes on, and a paused one resumes while its last tick is still due
            // (howLong > -interval). Once a phase ends, howLong is -interval or less, so the next
            // call sets up the new state instead.
            if (timer.Enabled ||  howLong > -interval)          
            timer.Start();
            
            
            else
            {
                if (curentState > States.moveCrp)
                    return;
                if (curentState == States.moveRbsr)
                {
                    // howLong is set before the setup call because setupTravelTo and setupFade
                    // receive it as their duration. With interval 50, 1500 gives 31 ticks, ending
                    // at howLong 0.
                    howLong = 1500;
                    setupRbsRMove();
                    timer.Start();
                }

                else if (curentState == States.showCrp)
                {
                    howLong = 450;
                    // Indexing elementiCrp[i] in makeCrp assumes the list is empty here.
                    makeCrp(4);
                    setupshowCrp(elementiCrp, false);
                    doFade = true;
                    timer.Start();
                }
                else if (curentState == States.moveCrp)
                {
                    howLong = 1500;
                    setupCrpMove();
                    doFade = true; 
                    timer.Start();

                }

            }
           
        }
        /// <summary>
        /// Adds kolkuCrp CRP images, one per quarter of the panel height, each at a jittered point
        /// from getRandomCrpLocation.
        /// </summary>
        private void makeCrp(int kolkuCrp)
        {
            Image img = Properties.Resources.newCrp;
            PointF loc = new PointF(0, 0);

            for (int i = 0; i < kolkuCrp; i++)
            {
                elementiCrp.Add(new DrawPic(img, loc));
                elementiCrp[i].setMidLoc(getRandomCrpLocation(i));
            }

        }

        private void setupshowCrp(List<DrawPic> elementi, bool seGubi)
        {
            foreach (DrawPic d in elementi)
            {
                d.setupFade(howLong, interval, seGubi);
            }
                
        }
        public override void stopMove()
        {
            timer.Stop();
            
        }
        public void setupStartLocations(int howMany)
        {
            Image recImg = rbsrReference;
            PointF loc = new PointF(0, 0);
            for (int i = 0;  i < howMany; i++)
            {
                PointF starting = getRandomLocation();

                DrawPic d = new DrawPic(recImg, loc);
                d.setMidLoc(starting);
                this.elementi.Add(d);

            }
        }

        private void setupRbsRMove()
        {
            
            // Scales the rbsR count to the four DNA positions. With 6 elements howOften is 2, so
            // the call is Next(1, 3) and yields 1 or 2. With 12 elements it is Next(3, 4), and
            // with 0 it is Next(0, 1). The upper bound is exclusive, so kolkurbsR is never above
            // 3.
            float howOften = (elementi.Count / 12.0f) *4;
            
            int ramdomKolku = getRandom.Next(Convert.ToInt32(howOften > 1 ? howOften - 1 : 0.0f), Convert.ToInt32(howOften < 3 ? howOften + 1 : 4));

            kolkurbsR = ramdomKolku;

            poziciiDna = new List<int> { 0,1,2,3 };

            for (int i = 0; i < kolkurbsR; i++)
            {
                int speceIndex = getRandom.Next(poziciiDna.Count);
                // Each moved element frees the oldest occupied grid slot, which matches
                // elementi[i] when the elements were added in order by setupStartLocations.
                slobodniSpaces.Add(zafateniSpaces[0]);
                zafateniSpaces.RemoveAt(0);
                // dnaInhibLocations needs at least four entries, since indices 0 to 3 can be
                // drawn.
                elementi[i].setupTravelTo(dnaInhibLocations[poziciiDna[speceIndex]], howLong, interval, false);
                poziciiDna.RemoveAt(speceIndex);
            }
        }

        private void setupCrpMove()
        {
            // The first 4 - kolkurbsR CRPs take the DNA positions left by setupRbsRMove; for
            // example, with kolkurbsR 1, CRPs 0 to 2 travel and CRP 3 fades.
            for (int i = 0; i < 4 - kolkurbsR; i++)
            {
                int speceIndex = getRandom.Next(poziciiDna.Count);
                
                elementiCrp[i].setupTravelTo(crpActivator[poziciiDna[speceIndex]],
                    howLong, interval, false);


                poziciiDna.RemoveAt(speceIndex);
                
            }

            for (int i = 4 - kolkurbsR; i < elementiCrp.Count; i++)
            {
                elementiCrp[i].setupFade(howLong, interval, true);
                    
            }

        }


        private PointF getRandomCrpLocation(float atPlace)
        {
            // Stacks the CRPs by quarters of the panel height. With a height of 400 and atPlace 2,
            // the base is 230 and y falls in [233, 247).
            atPlace = (atPlace / 4) * panela.Height + 30;
            

            // x lies in the middle 40 percent of the CRP band, from startCrpX + 0.3·crpWidth to
            // startCrpX + 0.7·crpWidth.
            float x = ((float)getRandom.NextDouble() * crpWidth * 0.4f) + startCrpX + 0.3f * crpWidth;
            float y = ((float)getRandom.NextDouble() * 20.0f * 0.7f) + atPlace + 3;

            return new PointF(x, y);
        }

        private void timerAllTick(object sender, EventArgs e)
        {
          
            if (curentState == States.moveRbsr)
            {
                for (int i = 0; i < kolkurbsR; i++)
                    elementi[i].makeStep();
             
                
            }

            if (curentState == States.moveCrp)
            {
                for (int i = 0; i < 4 - kolkurbsR; i++)
                {
                    elementiCrp[i].makeStep();
                }
                for (int i = 4 - kolkurbsR; i < elementiCrp.Count; i++)
                {
                    elementiCrp[i].makeFadeStep(true);

                }
                    
            }
            else if (curentState == States.showCrp)
            {
              
                for (int i = 0; i < elementiCrp.Count; i++)
                {
                    elementiCrp[i].makeFadeStep(doFade);

                }
            }

            // The state ends on the tick that sees howLong at or below zero. The decrement below
            // then leaves it at -interval, which startMove reads as finished.
            if (howLong <= 0)
            {
                timer.Stop();

                curentState++;
                OnStateChanged(EventArgs.Empty);
 
            }
            panela.Invalidate(true);
            howLong -= interval;
        }
      
       

        public override void Draw(Graphics g)
        {
           
            foreach (DrawPic d in elementi)
            {
                
                d.Draw(g,false);
               
            }
            // Drawn in reverse so that CRP 0 is painted last and appears on top.
            for (int i = elementiCrp.Count  -1; i >= 0; i--)
                elementiCrp[i].Draw(g,doFade);

        }

        
        public PointF getRandomLocation()
        {
            int randomIndex = getRandom.Next(slobodniSpaces.Count);
            int selected = slobodniSpaces[randomIndex];
            zafateniSpaces.Add(selected);
            slobodniSpaces.RemoveAt(randomIndex);

            

            // Slots form 3 columns by 4 rows; slot 7 is column 1, row 2, with its cell starting at
            // (elemSize.Width, 2·elemSize.Height).
            int x = selected % 3;
            int y = selected / 3;

            PointF selectedLoc = new PointF(x * elemSize.Width, y * elemSize.Height);
            // Offsets the point inside the cell by 40 to 60 percent of its half-width and 46 to 54
            // percent of its half-height.
            float factorX = centerPoint.X * (((float)getRandom.NextDouble()) * 0.2f + 0.4f);
            float factorY = centerPoint.Y * (((float)getRandom.NextDouble()) * 0.08f + 0.46f);

            return new PointF(selectedLoc.X + factorX, selectedLoc.Y + factorY);
        }

        private void fillSlobodni()
        {
            slobodniSpaces = new List<int>();
            for (int i = 0; i < 12; i++)
                slobodniSpaces.Add(i);
        }

     

        public void setDnaInhib(List<PointF> dna)
        {
            dnaInhibLocations = dna;
        }
        public void setCrpActivator (List<PointF> crpActivator)
        {
            this.crpActivator = crpActivator;
        }


        protected virtual void OnStateChanged(EventArgs e)
        {
            // Copies the delegate first, so an unsubscribe between the null check and the call
            // cannot null it.
            EventHandler handler = StateChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void addElement(DrawPic d)
        {
            elementi.Add(d);
        }
        public void setState(States state)
        {
            curentState = state;
        }

        /// <summary>
        /// Call after setupRbsRMove has set kolkurbsR. The first kolkurbsR rbsR elements, the same
        /// ones that travelled, move out of elementi. The travelling CRPs are copied, and the faded
        /// ones are dropped with the clear.
        /// </summary>
        public void prepareTransition()
        {

            transferCrp = new List<DrawPic>();
            transferRbsR = new List<DrawPic>();
            for (int i = 0; i < kolkurbsR; i++)
            {
                transferRbsR.Add(elementi[0]);
                elementi.RemoveAt(0);

            }
            for (int i = 0; i < 4 - kolkurbsR; i++)
            {
                transferCrp.Add(elementiCrp[i]);
            }

            elementiCrp.Clear();
            
        }


        /// <summary>
        /// Returns true when the point touches an rbsR element during moveRbsr or showCrp, or a CRP
        /// during moveCrp; in any other state it returns false.
        /// </summary>
        public override bool startByClick(Point p)
        {
            if (curentState == States.moveRbsr && touchesAnyList(elementi, p))
            {
                return true;
            }

            else if (curentState == States.showCrp && touchesAnyList(elementi, p))
            {
                
                return true;
            }

            else if (curentState == States.moveCrp && touchesAnyList(elementiCrp, p))
            {
                
                return true;
            }
            return false;
        }

    }
}
