/*
 * Sequences the simulation through three phase objects and the captions that go with each step. A
 * counter indexes parallel lists of descriptions and click-target names, and OnClick shows the
 * current pair and starts or pauses the active phase. Each phase raises StateChanged when a step
 * finishes. The handler advances the counter, and once the phase reaches its last state it hands
 * its elements to the next phase and makes that phase current; the third phase hands back to the
 * first, so the cycle loops. In continuous mode a one-shot 500 ms timer calls OnClick after each
 * step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
namespace newBioinfProekt
{
    class MasterKlasa
    {
        /// <summary>
        /// RbsR binding positions on the DNA, in drawing coordinates once
        /// setupDnaInhibitorLocations has run.
        /// </summary>
        List<PointF> dnaInhib;
        /// <summary>
        /// CRP activator positions, scaled the same way as dnaInhib.
        /// </summary>
        List<PointF> crpActivator;
        
        float startDnaX=6.72f;
        float startCrpX=5.67f;
        Image rbsrReference;
        
        Button kopceZaKontrola;

        FirstPhaseObject firstObj;
        SecondPhaseObject secondObj;
        ThirdPhaseObject thirdObj;
        /// <summary>
        /// The phase that OnClick starts and stops and ClickPic hit-tests; it is always one of the
        /// three objects above.
        /// </summary>
        PhaseObject currentPhase;

        bool currentPhaseRunning = false;
        Label lbl;
        String str;
        String nacrtan = "";
        System.Windows.Forms.Control panela;
        List<String> descr;
        /// <summary>
        /// Index into descr and labelText for the next caption; setLabel leaves it at 1, and each
        /// finished step adds one.
        /// </summary>
        int broj;
        /// <summary>
        /// Counts the characters of str already copied into nacrtan by zbor_Tick.
        /// </summary>
        int buk = 0;
        int clientWidth;
        /// <summary>
        /// Set by every StateChanged handler and cleared by the next OnClick, which then resets the
        /// typed caption.
        /// </summary>
        int state_changed = 0;
        int phase = 0;
        int phase2 = 0;
        bool continuousPlay = false;
        Timer awaitTime;
        List<String> labelText;
        Label labelaKlik;
        int labelMiddle;
        public MasterKlasa(System.Windows.Forms.Control p, Image reference, Button kopceZaKontrola,int client,int midleLabel,Label lab,int tolku)
        {
            rbsrReference = reference;
            this.kopceZaKontrola = kopceZaKontrola;
            firstObj=new FirstPhaseObject(p,15,6000,rbsrReference,lab,midleLabel,tolku);
            firstObj.StateChanged += new EventHandler(firstObj_StateChanged);
            secondObj = new SecondPhaseObject(p,15,600, rbsrReference, startDnaX, lab, midleLabel);
            secondObj.StateChanged += new EventHandler(secondObj_StateChanged);
            thirdObj = new ThirdPhaseObject(p,15,600,rbsrReference, lab, midleLabel);
            thirdObj.StateChanged += new EventHandler(thirdObj_StateChanged);
            
            // Must be scaled before the two setup calls below, which offset every site by
            // startDnaX; secondObj received the value earlier, unscaled.
            startDnaX *= rbsrReference.Width;
            startCrpX *= rbsrReference.Width;
            setupDnaInhibitorLocations();
            setupCrpActivatorLocations();
            firstObj.setDnaInhib(dnaInhib);
            firstObj.setCrpActivator(crpActivator);
            currentPhase = firstObj;
            clientWidth=client;

            descr = new List<String>();
           
            // descr and labelText are read at the same index, so the two lists must stay in step;
            // each has 16 entries.
            descr.Add("Ова е регулација на оперонот на рибоза");
            descr.Add("На почеток RbsR се позиционираат на местата. Само неколку од нив ќе се врзат за DNA нишките");
            descr.Add("Потоа се појавуваат активаторите (CRP) претставени со зелените кругови");
            descr.Add("Активаторите се врзуваат само таму каде што нема rbsR и само на тие нишки е можна транскрипција");
            descr.Add("Потоа пристигнува полимеразата која треба да почне со транскрипција");
            descr.Add("Полимеразата се закачува само за оние нишки каде што нема рбср и каде што има активатор");
            descr.Add("Се одбива од другите, ----");
            descr.Add("Почнува транскрипција");
            descr.Add("Се произведуваат сите протеини кои се користат во регулацијата на рибоза, меѓу нив и RbsR");
            descr.Add("Исччезнуваат стрелките ----");
            descr.Add("РБСР се поместува");
            descr.Add("На еден дел од rbsR ќе се врзе рибозата и така ќе оневозможи тие rbsR да делуваат како репресори");
            descr.Add("Рибозата ќе се врзе со рбср при што кога има големо количествно на рибоза, има помалку рбср и повеќе транскрипција");
            descr.Add("Вишокот рбср исчезнува");
            descr.Add("Сега rbsR се враќа во базенот");
            descr.Add("Се почнува одпочеток");
            
            panela = p;
            broj = 0;
            str = descr[1];
            awaitTime = new Timer();
            // The pause between steps in continuous play.
            awaitTime.Interval = 500;
            awaitTime.Tick += new EventHandler(awaitTick);
            labelText = new List<String>();
            labelText.Add("RbsR");
            labelText.Add("RbsR");
            labelText.Add("Crp");
            labelText.Add("Каде било");
            labelText.Add("Полимераза");
            labelText.Add("Полимераза");
            labelText.Add("Полимераза");
            labelText.Add("Полимераза");
            labelText.Add("Стрелка");
            labelText.Add("RbsR");
            labelText.Add("RbsR");
            labelText.Add("Рибоза");
            labelText.Add("Рибоза");
            labelText.Add("RbsR");
            labelText.Add("RbsR");
            labelText.Add("RbsR");
            labelaKlik = lab;
            labelMiddle = midleLabel;
        }

        private void awaitTick(object sender, EventArgs e)
        {
            // Stopping right after OnClick makes the timer fire once per finished step.
            OnClick();
            awaitTime.Stop();
        }

        void firstObj_StateChanged(object sender, EventArgs e)
        {
            broj++;
            state_changed = 1;
            phase = 0;
            kopceZaKontrola.Text = "Start Next Phase";
            currentPhaseRunning = false;
            // Reaching showPolimerase or any later state ends phase one. The second phase takes
            // over with the CRP and RbsR elements that phase one hands over, and it starts at its
            // own showPolimerase state; prepareTransition runs before the transfer lists are read.
            if (firstObj.curentState >= FirstPhaseObject.States.showPolimerase)
            {
                currentPhase = secondObj;
                firstObj.prepareTransition();
                secondObj.setElementiCrp(firstObj.transferCrp);
                secondObj.setElementiRbsR(firstObj.transferRbsR);
                secondObj.curentState = SecondPhaseObject.States.showPolimerase;
            }
            // The restart goes through the timer instead of a direct call, so the next step begins
            // 500 ms later.
            if (continuousPlay)
            {
                awaitTime.Start();
            }
        }
        void secondObj_StateChanged(object sender, EventArgs e)
        {
            broj++;
            state_changed = 1;
            phase = 1;
            kopceZaKontrola.Text = "Start Next Phase";
            currentPhaseRunning = false;
            // From the down state on, the RbsR elements, the free and occupied site lists and the
            // random selection move to the third phase, which resumes at goRbsR.
            if (secondObj.curentState >= SecondPhaseObject.States.down)
            {
                currentPhase = thirdObj;
                thirdObj.setElementiRbsR(secondObj.elementirbsR);
                secondObj.prepareTransition();
                thirdObj.slobodniStartSpaces = firstObj.slobodniSpaces;
                thirdObj.zafateniStartSpaces = firstObj.zafateniSpaces;
                thirdObj.curentState = ThirdPhaseObject.States.goRbsR;
                thirdObj.randomniRbsR = secondObj.randomni;
                secondObj.endTransition();
            }
            if (continuousPlay)
            {
                awaitTime.Start();
            }
            
        }
        void thirdObj_StateChanged(object sender, EventArgs e)
        {
            broj++;
            state_changed = 1;
            phase = 2;
            kopceZaKontrola.Text = "Start Next Phase";
            currentPhaseRunning = false;
            if (thirdObj.curentState >= ThirdPhaseObject.States.goUpActually)
            {
                // Ends the cycle: broj returns to 1 so captions restart at descr[1], phase three's
                // new elements join phase one's list, and phase one resumes at moveRbsr instead of
                // its opening state.
                broj = 1;
                phase = 0;
                currentPhase = firstObj;
                firstObj.elementi.AddRange(thirdObj.elementiNew);
                thirdObj.elementiNew.Clear();
                firstObj.slobodniSpaces = thirdObj.slobodniStartSpaces;
                firstObj.curentState = FirstPhaseObject.States.moveRbsr;
                thirdObj.endTransition();
            }
            if (continuousPlay)
            {
                awaitTime.Start();
            }
        }
        private void setupCrpActivatorLocations()
        {
            crpActivator=new List<PointF>();
            crpActivator.Add(new PointF(104.96f, 160.61f));
            crpActivator.Add(new PointF(104.96f, 330.61f));
            crpActivator.Add(new PointF(104.96f, 496.61f));
            crpActivator.Add(new PointF(104.96f, 666.61f));
            
            for (int u = 0; u < crpActivator.Count; u++)
            {
                // hacking the location!!
                PointF help = crpActivator[u];
                // Sites are authored for a 54×89 RbsR image. Dividing by that size and multiplying
                // by the actual image size rescales them, and startDnaX then shifts X; with a
                // 54×89 image the first site is (startDnaX + 104.96, 160.61).
                crpActivator[u] = new PointF(startDnaX + (help.X / 54.0f) * rbsrReference.Width, (help.Y / 89.0f) * rbsrReference.Height);
            }
            
        }
        private void setupDnaInhibitorLocations()
        {
            dnaInhib=new List<PointF>();
            dnaInhib.Add(new PointF(157.25f, 126.57f));
            dnaInhib.Add(new PointF(157.25f, 296.92f));
            dnaInhib.Add(new PointF(157.25f, 462.92f));
            dnaInhib.Add(new PointF(157.25f, 632.92f));

            for (int u = 0; u < dnaInhib.Count; u++)
            {
                // hacking the location!!
                PointF help = dnaInhib[u];
                // Same rescaling as the CRP sites.
                dnaInhib[u] = new PointF(startDnaX+(help.X/54.0f)*rbsrReference.Width,(help.Y/89.0f)*rbsrReference.Height);
            }
        }
     

        public void Draw(Graphics g)
        {
            // Later calls paint on top, so second-phase objects overlay first-phase ones, which
            // overlay third-phase ones.
            thirdObj.Draw(g);
            firstObj.Draw(g);
            secondObj.Draw(g);


        }
        public void OnClick()
        {



            // currentPhaseRunning is the toggle: a click while idle shows the caption for broj and
            // starts the phase, and a click while running pauses it.
            if (!currentPhaseRunning)
            {
                lbl.Text = descr[broj];
                // Centred using clientWidth, which setClient keeps in step with the window.
                lbl.Left = (clientWidth - lbl.Width) / 2;
                labelaKlik.Text = labelText[broj];
                labelaKlik.Left = labelMiddle-labelaKlik.Width/2;
                setColor();
                str = descr[broj];
                // After a finished step the typing state is cleared, so zbor_Tick retypes the new
                // caption from its first character.
                if (state_changed == 1)
                {
                    phase2 = phase;
                    state_changed = 0;
                    nacrtan = "";
                    buk = 0;
                }
               // broj is not advanced here; only the StateChanged handlers move it, so pausing and
               // resuming shows the same caption.
               currentPhase.startMove();
                currentPhaseRunning = !currentPhaseRunning;
                kopceZaKontrola.Text = "Pause Simulation";
                
                
            }
            else
            {
                currentPhase.stopMove();
                currentPhaseRunning = !currentPhaseRunning;
                kopceZaKontrola.Text = "Start Simulation";
            }

        }
        public void setClient(int client)
        {
            clientWidth=client;
        }
        /// <summary>
        /// Continuous play starts at once, or when the running step ends, and hides the manual
        /// button until it is turned off.
        /// </summary>
        public void setContinuous(bool vred)
        {
            continuousPlay = vred;
            if (continuousPlay)
            {
                // A running step is left alone; its StateChanged handler starts the timer when it
                // ends.
                if (!currentPhaseRunning) OnClick();
                kopceZaKontrola.Visible = false;
            }
            else
            {
                currentPhase.stopMove();
                awaitTime.Stop();
                currentPhaseRunning = false;
                kopceZaKontrola.Text = "Start Simulation";
                kopceZaKontrola.Visible = true;
            }
        }

        public void setLabel(Label l)
        {
            // Shows descr[0] and then moves broj to 1, so the first OnClick shows descr[1].
            lbl = l;
            lbl.Text = descr[broj];
            setColor();
            lbl.Left = (clientWidth - lbl.Width) / 2;
            broj++;
        }
        private void zbor_Tick(object sender, EventArgs e)
        {
            // Copies one character per tick until the whole of str is copied.
            if (buk < str.Length)
            {
                buk++;
                nacrtan += str[buk - 1];
                
            }
        }
        private void setColor()
        {
            // The colour is chosen by a substring of the label text; text that matches none of
            // these, such as "Каде било", keeps the previous colour.
            if (labelaKlik.Text.Contains("Поли"))
            {
                labelaKlik.ForeColor = Color.FromArgb(212, 85, 0);
            }
            else if (labelaKlik.Text.Contains("RbsR"))
            {
                labelaKlik.ForeColor = Color.FromArgb(211, 95, 141);
            }
            else if (labelaKlik.Text.Contains("Crp"))
            {
                labelaKlik.ForeColor = Color.FromArgb(136, 190, 0);
            }
            else if (labelaKlik.Text.Contains("Рибо"))
            {
                labelaKlik.ForeColor = Color.FromArgb(183, 200, 183);
            }
            else if (labelaKlik.Text.Contains("Стрелка"))
            {
                labelaKlik.ForeColor = Color.FromArgb(44, 90, 160);
            }


        }
        public void ClickPic(Point p)
        {
            // p is already in drawing coordinates. The phase decides whether the click hits
            // something that starts it, and if so the click acts as a button press.
            if (currentPhase.startByClick(p)) OnClick();
        }
    }
}
