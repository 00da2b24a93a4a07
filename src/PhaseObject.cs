/*
 * Common base for the three simulation phases: start, stop, draw, a StateChanged event and a click
 * test, plus a shared bounding-box hit test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows;
namespace newBioinfProekt
{
    abstract class PhaseObject
    {
        public abstract void startMove();
        public abstract void stopMove();
        public abstract void Draw(Graphics g);
        public abstract event EventHandler StateChanged;

        public bool touchesAnyList(List<DrawPic> lis, Point p)
        {
            // Returns true at the first element whose image rectangle contains p; an empty list
            // gives false.
            foreach(DrawPic el in lis)
            {
                RectangleF b = el.getBoundRect();
                if (b.Contains(p))
                {
                    return true;
                }
            }
            return false;
        }

        public abstract bool startByClick(Point p);
    }
}
