/*
 * Renders a ribose-operon animation inside a picture box and keeps it scaled to the window.
 * DrawPic is the sprite primitive: it holds an image and its top-left point, moves it along
 * half-ellipse arcs one step per call, and fades it with a translucent overlay. Form1 owns one
 * MasterKlasa, forwards button presses and picture clicks to it, and on paint applies a
 * scale-and-translate transform before drawing the static DNA image and then the master's objects.
 * Clicks are mapped back through the inverse of that transform, so hit tests use drawing
 * coordinates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace newBioinfProekt
{
    /// <summary>
    /// An image placed by its top-left corner, plus the arc and fade state used to animate it;
    /// setupTravelTo and setupFade must run before makeStep and makeFadeStep give meaningful
    /// results.
    /// </summary>
    class DrawPic
    {
        private Image slika;
        static public double ExtremeY = 20;
        /// <summary>
        /// Top-left corner; every mid-point method adds or subtracts half the image size from it.
        /// </summary>
        private PointF LocationImg;
        private PointF midPointFMove;
        private double startRad;
        private double byMove;
        private double currentRad;
        private double sinKoef;
        private double cosKoef;
        private float currentAlpha;
        private float alphaStep;
  
        public DrawPic(Image slika,PointF startLok)
        {
            this.slika = slika;
            LocationImg = startLok;           
        }
        public PointF getMidLoc()
        {

            // Half sizes use integer division, so a 55-pixel-wide image has its middle 27 pixels
            // from the left edge.
            return new PointF(LocationImg.X+slika.Width/2,LocationImg.Y+slika.Height/2);
        }
        public void setMidLoc(DrawPic source)
        {
            PointF temp = source.getMidLoc();
            temp.X -= (slika.Width / 2);
            temp.Y -= (slika.Height / 2);
            LocationImg=temp;
        }
        public void setMidLoc(PointF p)
        {
            p.X -= (slika.Width / 2);
            p.Y -= (slika.Height / 2);
            LocationImg = p;
        }
        static public Double getAngle(PointF centerPointF, PointF b, PointF c)
        {
            // Law of cosines: the angle at centerPointF between the rays to b and c. If b or c
            // coincides with centerPointF, the division is by zero and Acos yields NaN.
            double ratio = (Math.Pow(distance(centerPointF, b), 2) + Math.Pow(distance(centerPointF, c), 2) - Math.Pow(distance(c, b), 2)) / (2 * distance(centerPointF, b) * distance(centerPointF, c));
            return Math.Acos(ratio);
        }
        public void setupTravelTo(PointF p, double howLongMils, double timerStepInterval,bool makeFlat=false)
        {
            // Half a turn (PI) split over howLongMils/timerStepInterval steps, e.g. 600 ms at 15
            // ms gives 40 steps of PI/40.
            byMove = (Math.PI/(howLongMils/timerStepInterval));
            midPointFMove = midPointFTo(p);
            // A point 5 pixels right of the arc centre, so the angle measured against it is the
            // angle from the positive X axis.
            PointF centerPointF = new PointF(midPointFMove.X+5,midPointFMove.Y);
            if (this.getMidLoc().Y<=p.Y)
            {
                byMove *= -1;
            }
            startRad=getAngle(midPointFMove,centerPointF,this.getMidLoc());
            // Acos only gives 0..PI, so the sign comes from which side the sprite lies on; a
            // sprite on or above the target's level (screen Y grows downward) gets a negative
            // angle.
            startRad = startRad * ((this.getMidLoc().Y <= p.Y) ? -1 : 1) ;
            // Semi-axes of the ellipse, chosen so the arc passes through the current mid point at
            // startRad. Example: mid (100,100) to target (200,100) gives centre (150,100),
            // startRad -PI and cosKoef 50; with no vertical offset sinKoef is 0, so the path is a
            // straight horizontal sweep ending at x 200.
            cosKoef= (this.getMidLoc().X-midPointFMove.X)/( Math.Cos(1.0*startRad));
            sinKoef=(makeFlat?0:(this.getMidLoc().Y - midPointFMove.Y) / (Math.Sin(1.0 * startRad)));
            currentRad=startRad;
            // When centre X minus cosKoef minus half the image width falls below zero, the angle
            // is made to decrease, whatever sign was chosen above.
            if (midPointFMove.X-cosKoef-slika.Width/2f<0.0)
            {
                byMove= -Math.Abs(byMove);
            }
        }
        public PointF getLoc()
        {
            return LocationImg;
        }
        public RectangleF getBoundRect()
        {
            return new RectangleF(LocationImg, (SizeF)slika.Size);
        }
        public Double distanceTo(DrawPic toSl)
        {
            PointF toz1=getMidLoc();
            PointF toz2 = toSl.getMidLoc();
            return Math.Sqrt((Math.Pow(toz1.X - toz2.X, 2) + Math.Pow(toz1.Y-toz2.Y, 2)));
        }
        static public Double distance(PointF a,PointF b)
        {           
            return Math.Sqrt((Math.Pow(a.X - b.X, 2) + Math.Pow(a.Y - b.Y, 2)));
        }
        public void Draw(Graphics g,bool doFade=false)
        {
            g.DrawImage(slika, LocationImg.X, LocationImg.Y, slika.Width, slika.Height);
            if (doFade)
            {
                // The overlay is a silver line as thick as the image, drawn across its middle. At
                // alpha 255 it hides the image against the silver background, and at 0 it is
                // invisible.
                Pen pena = new Pen(Color.FromArgb((int)currentAlpha, Color.Silver), slika.Height);
                g.DrawLine(pena, LocationImg.X, LocationImg.Y + slika.Height / 2, LocationImg.X+slika.Width , LocationImg.Y + slika.Height /2);
                pena.Dispose();
            }
        }
        public void makeFadeStep(bool doFade)
        {
            // Alpha is clamped to 0..255 after each step, so further calls leave it at the limit
            // it reached.
            if (doFade&& currentAlpha>-1 && currentAlpha < 256)
            {
                currentAlpha += alphaStep;
                if (currentAlpha >= 256) currentAlpha = 255;
                if (currentAlpha <= -1) currentAlpha = 0;
            }
        }
        public void makeStep()
        {
            // Places the sprite at the current angle and only then advances it, so the first call
            // after setupTravelTo puts the sprite at its start point.
            setMidLoc(new PointF((float)(midPointFMove.X + cosKoef * Math.Cos(1.0 * currentRad)),(float)(midPointFMove.Y + sinKoef * Math.Sin(1.0 * currentRad))));
            currentRad += byMove;
        }
        public void setDirecByMove(float direc)
        {
            // Keeps the step size and takes only its sign from direc; 0 stops the arc motion.
            byMove = direc*Math.Abs(byMove);
        }
        public void setupFade(int zaKolku,int timerInterval, bool seGubi)
        {
            // With seGubi the overlay starts transparent and rises toward opaque, hiding the
            // image; otherwise it starts opaque and falls, revealing it. zaKolku/timerInterval is
            // integer division, e.g. 600/15 gives 40 steps of 6.375.
            currentAlpha =seGubi?0:255;
            alphaStep = seGubi ? (255.0f / (zaKolku / timerInterval)) : (-255.0f / (zaKolku / timerInterval));
        }
        public double distanceTo(PointF b)
        {
            PointF toz1 = getMidLoc();
            PointF toz2 = b;
            return Math.Sqrt((Math.Pow(toz1.X - toz2.X, 2) + Math.Pow(toz1.Y - toz2.Y, 2)));
        }
        public PointF midPointFTo(DrawPic toSl)
        {
            PointF toz1 = getMidLoc();
            PointF toz2 = toSl.getMidLoc();
            // Midpoint of the two centres, computed as the smaller coordinate plus half the gap.
            return new PointF(Math.Min(toz1.X, toz2.X) + Math.Abs(toz1.X - toz2.X) / 2, Math.Min(toz1.Y, toz2.Y) + Math.Abs(toz1.Y - toz2.Y) / 2);
        }
        public PointF midPointFTo(PointF toz2)
        {
            PointF toz1 = getMidLoc();
            return new PointF(Math.Min(toz1.X, toz2.X) + Math.Abs(toz1.X - toz2.X) / 2, Math.Min(toz1.Y, toz2.Y) + Math.Abs(toz1.Y - toz2.Y) / 2);
        }
    }
    public partial class Form1 : Form
    {
        PictureBox pictureBox1;
        MasterKlasa master;
        Image rbsrReference;
        /// <summary>
        /// In units of the RbsR reference image width; the constructor multiplies it by that width
        /// to get the DNA image's X offset.
        /// </summary>
        float startDnaX = 6.72f;
        /// <summary>
        /// Share of the client area the picture may use: 93% of the width and 87% of the height.
        /// </summary>
        SizeF skaleFormaPict=new SizeF(0.93f,0.87f);
        /// <summary>
        /// Aspect ratios of startPicSize: 940/1785.06 ≈ 0.5266 and its inverse ≈ 1.899.
        /// </summary>
        SizeF skalePict=new SizeF(0.5266f,1.899f);
        /// <summary>
        /// Matches the designer size of pictureBox1; the drawing scale is measured against it.
        /// </summary>
        SizeF startPicSize = new SizeF(1785.06f, 940);
        float scaleF = 0.87f;
        /// <summary>
        /// Recomputed on each accepted resize; painting and click mapping both multiply it by
        /// scaleF.
        /// </summary>
        float skaleGrafika = 1.0f;
        public Form1()
        {
            
            InitializeComponent();
            BackColor = Color.FromArgb(220, 220, 220);
            
            rbsrReference=Properties.Resources.lightRbsR;
            startDnaX *= rbsrReference.Width;
            label1.ForeColor = Color.FromArgb(34, 139, 34);
            label2.ForeColor = Color.FromArgb(34, 139, 34);
            label3.ForeColor = Color.FromArgb(34, 139, 34);
            label4.ForeColor = Color.FromArgb(34, 139, 34);
            // Horizontal centre of the gap between label2 and label3, where MasterKlasa centres
            // label4.
            int mid=label2.Left+label2.Width+(label3.Left - (label2.Left + label2.Width))/2;
            // The 6 matches numericUpDown1's starting value.
            master = new MasterKlasa(pictureBox1, rbsrReference, button1, this.ClientSize.Width,mid,label4,6);
            master.setLabel(label1);
            Debug.WriteLine("SkaleGraf: "+skaleGrafika);
            Debug.WriteLine("ClientSize: " + ClientSize);
            // Set after master exists, so the resulting SizeChanged lays out the picture; 1150x680
            // passes the size guard.
            ClientSize = new Size(1150, 680);
        }

        private void Form1_Paint(object sender, PaintEventArgs e)
        {
        }
        private void Form1_SizeChanged(object sender, EventArgs e)
        {
            Debug.WriteLine("ClientSize: " + ClientSize);
            // InitializeComponent's auto-scaling resizes the form before master exists.
            if (master == null) return;
            // Smaller windows keep the previous layout and scale.
            if (ClientSize.Width < 1000 || ClientSize.Height < 500) return;
            label1.Left=(ClientSize.Width-label1.Width)/2;
            master.setClient(ClientSize.Width);
            
            
            SizeF potentialSize=new SizeF(ClientSize.Width*skaleFormaPict.Width,ClientSize.Height*skaleFormaPict.Height);
            SizeF skali=new SizeF(potentialSize.Width/startPicSize.Width,potentialSize.Height/startPicSize.Height);
            // The smaller ratio limits the picture, and the other side is derived from the aspect
            // ratio. Example: 1150x680 gives 1069.5x591.6 and ratios 0.599 and 0.629, so the width
            // limits, the height becomes 563.2 and skaleGrafika 0.599.
            if (skali.Height <skali.Width)
            {
               
                potentialSize.Width = potentialSize.Height * skalePict.Height;
                skaleGrafika = potentialSize.Height/startPicSize.Height;

            }
            else 
            {
                
                 potentialSize.Height = potentialSize.Width * skalePict.Width;
                skaleGrafika = (potentialSize.Width / startPicSize.Width);
            }
            // Mono undoes a Left that the picture's SizeChanged sets while it resizes, so the
            // picture is centred in the same call that sizes it.
            Size size = Size.Round(potentialSize);
            pictureBox1.SetBounds((ClientSize.Width - size.Width) / 2, pictureBox1.Top, size.Width, size.Height);
			pictureBox1.Invalidate(true);
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {

            e.Graphics.Clear(Color.Silver);
            // Scale is set first and the translation is prepended, so a drawing point p ends at (p
            // + offset) × scale; pictureBox1_Click inverts this.
            e.Graphics.ScaleTransform(scaleF*skaleGrafika, scaleF*skaleGrafika);
            e.Graphics.TranslateTransform(20f * skaleGrafika * scaleF, 10f * skaleGrafika * scaleF);
            Image slika=Properties.Resources.staticDnas;

            // The static DNA backdrop is drawn before master, so the moving objects appear over
            // it.
            e.Graphics.DrawImage(slika, startDnaX, 0, slika.Width, slika.Height);
            slika.Dispose();
            master.Draw(e.Graphics);
        }

        private void button1_Click(object sender, EventArgs e)
        {
			// Once the simulation runs, the count control is hidden, because changing it rebuilds
			// master.
			numericUpDown1.Visible = false;
            master.OnClick();
			
        }

        private void button2_Click(object sender, EventArgs e)
        {
			numericUpDown1.Visible = false;
            // The button's own text holds the toggle state.
            if (button2.Text.StartsWith("Cont"))
            {
                button2.Text = "Stop Playing";
                master.setContinuous(true);
            }
            else
            {
                button2.Text = "Continuous Play";
                master.setContinuous(false);
            }
        }
		private void pictureBox1_Click(object sender, EventArgs e)
        {
			MouseEventArgs u = ((MouseEventArgs)e);
			PointF k=(PointF)u.Location;
            // Inverse of the paint transform: divide by the scale, then subtract the translation
            // offset.
            k.X *= 1 / (scaleF * skaleGrafika);
            k.Y *= 1 / (scaleF * skaleGrafika);
            k.X -= (20f * skaleGrafika * scaleF);
            k.Y -= (10f * skaleGrafika * scaleF);
			master.ClickPic(Point.Round(k));
        }

        private void pictureBox1_SizeChanged(object sender, EventArgs e)
        {
            pictureBox1.Left=(ClientSize.Width-pictureBox1.Width)/2;

        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            // Rebuilds the simulation from scratch with br elements; the previous master and its
            // progress are dropped, and label1 goes back to the first description.
            int br=Convert.ToInt32(numericUpDown1.Value);
            int mid = label2.Left + label2.Width + (label3.Left - (label2.Left + label2.Width)) / 2;
            master = new MasterKlasa(pictureBox1, rbsrReference, button1, this.ClientSize.Width, mid, label4,br);
            master.setLabel(label1);
            pictureBox1.Invalidate();
        }
       
        
      

    }
}
