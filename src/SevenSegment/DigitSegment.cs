/*
 * Draws one cell of the clock display on a supplied Graphics: a six-point outline, a pair of colon
 * dots and single-pixel A, P and C markers. All of them use two pens shared by every instance.
 * CalculateShape derives the outline points and dot positions from the bounds, both at
 * construction and through SetBounds. mStates caches what was last drawn, so some repeated calls
 * draw nothing. SetColor replaces both static pens, so it affects every cell at once.
 */
using System;
using System.Drawing;
using LanvoZo;

namespace SevenSegment
{
    sealed class DigitSegment
    {
        /// <summary>
        /// The off pen starts red; SetColor disposes and replaces it.
        /// </summary>
        private static Pen mOffPen = new Pen(Color.FromArgb(0xff, 0, 0));

        /// <summary>
        /// Null until SetColor is first called.
        /// </summary>
        private static Pen mOnPen;
        /// <summary>
        /// The diagonal of the bounds with height reduced by 4 and width grown by 2, plus 3. For
        /// example, a 20 by 48 cell gives sqrt(44² + 22²) + 3, about 52.2.
        /// </summary>
        private float mSegmentLength;
        private Point[] mSegmentPoints;
        /// <summary>
        /// Index 0 caches the outline state (1 on, -1 off). Indices 5, 4 and 6 cache the A, P and C
        /// markers.
        /// </summary>
        private int[] mStates = new int[7];
        private Rectangle mUpperDot;
        private Rectangle mLowerDot;

        /// <summary>
        /// Only value == 1 uses the on pen; any other value draws the off outline. mStates[0]
        /// remembers the last state: a repeated 1 draws nothing, and so does -1 after an off draw.
        /// </summary>
        internal void DrawSegment(int value, Graphics g)
        {
            if (value == 1)
            {
                if (this.mStates[0] != value)
                {
                    g.DrawPolygon(mOnPen, this.mSegmentPoints);
                    mStates[0] = 1;
                }
            }
            else
            {
                if (this.mStates[0] != value)
                {
                    g.DrawPolygon(mOffPen, this.mSegmentPoints);
                    mStates[0] = -1;
                }
            }
        }

        /// <summary>
        /// The current pens are disposed before both are replaced, and every cell uses the new
        /// colours from its next draw. Color.FromArgb throws if a component lies outside 0 to 255.
        /// </summary>
        internal static void SetColor(DigitalColor color)
        {
            if (DigitSegment.mOnPen != null)
                DigitSegment.mOnPen.Dispose();
            DigitSegment.mOffPen.Dispose();
            DigitSegment.mOnPen = new Pen(Color.FromArgb(color.Red, color.Green, color.Blue));

            DigitSegment.mOffPen = new Pen(Color.FromArgb(color.OffRed, color.OffGreen, color.OffBlue));
        }

        /// <summary>
        /// DOT and COLON both draw the two 3×3 dots with the on pen only when show is true; BLANK
        /// draws them with the off pen whatever show is.
        /// </summary>
        internal void DrawColon(Graphics g, ColonType colonType, bool show)
        {
            // Any ColonType other than DOT, COLON or BLANK draws nothing.
            if (colonType != ColonType.DOT)
            {
                if (colonType != ColonType.COLON)
                {
                    if (colonType == ColonType.BLANK)
                    {
                        g.DrawEllipse(mOffPen, this.mUpperDot.X, this.mUpperDot.Y, 3, 3);
                        g.DrawEllipse(mOffPen, this.mLowerDot.X, this.mLowerDot.Y, 3, 3);
                    }
                    return;
                }
                if (show)
                {
                    g.DrawEllipse(mOnPen, this.mUpperDot.X, this.mUpperDot.Y, 3, 3);
                    g.DrawEllipse(mOnPen, this.mLowerDot.X, this.mLowerDot.Y, 3, 3);
                    return;
                }
            }
            else if (colonType == ColonType.DOT)
            {
                if (show)
                {
                    g.DrawEllipse(mOnPen, this.mUpperDot.X, this.mUpperDot.Y, 3, 3);
                    g.DrawEllipse(mOnPen, this.mLowerDot.X, this.mLowerDot.Y, 3, 3);
                    return;
                }
            }
        }

        /// <summary>
        /// Resetting mStates[0] to -1 means a following DrawSegment(1) draws the on outline again.
        /// </summary>
        internal void DrawDigit(Graphics g)
        {
            g.DrawPolygon(mOffPen, mSegmentPoints);
            mStates[0] = -1;
        }

        internal void DrawCharacter(char character, Graphics g)
        {
            // The markers sit on the top edge of the outline. For bounds (21, 1, 20, 48) the
            // origin is (21, 1), so A, P and C land at x 25, 28 and 31.
            Point origin = new Point(this.mSegmentPoints[0].X, this.mSegmentPoints[1].Y - 2);
            if (character == 'A')
            {
                if (this.mStates[5] != character)
                {
                    // A, P and C are single points at x + 4, 7 and 10; mStates[5], [4] and [6]
                    // make each draw once until ' ' redraws all three with the off pen, and any
                    // other character draws nothing.
                    DrawPoint(g, mOnPen, new Point[] { new Point(4 + origin.X, 0 + origin.Y) });
                    mStates[5] = character;
                }
            }
            else
            {
                if (character == 'P')
                {
                    if (this.mStates[4] != character)
                    {
                        DrawPoint(g, mOnPen, new Point[] { new Point(7 + origin.X, 0 + origin.Y) });
                        mStates[4] = character;
                    }
                }
                else
                {
                    if (character == 'C')
                    {
                        if (this.mStates[6] != character)
                        {
                            DrawPoint(g, mOnPen, new Point[] { new Point(10 + origin.X, 0 + origin.Y) });
                            mStates[6] = character;
                        }
                    }
                    else
                    {
                        if (character == ' ')
                        {
                            DrawPoint(g, mOffPen, new Point[] { new Point(4 + origin.X, 0 + origin.Y) });
                            DrawPoint(g, mOffPen, new Point[] { new Point(7 + origin.X, 0 + origin.Y) });
                            DrawPoint(g, mOffPen, new Point[] { new Point(10 + origin.X, 0 + origin.Y) });
                            mStates[4] = mStates[5] = mStates[6] = 0;
                        }
                    }
                }
              }
            }

        // GDI+ refuses a polygon of one point, so a single point is filled as one pixel.
        private static void DrawPoint(Graphics g, Pen pen, Point[] points)
        {
            // Only the first point is filled, in the pen's colour.
            using (SolidBrush brush = new SolidBrush(pen.Color))
            {
                g.FillRectangle(brush, points[0].X, points[0].Y, 1, 1);
            }
        }

        internal DigitSegment(Rectangle bounds)
        {
            this.CalculateShape(bounds);
        }

        /// <summary>
        /// Recomputes the shape and resets mStates[0]; the marker states at 4 to 6 are left as they
        /// were.
        /// </summary>
        internal void SetBounds(Rectangle bounds)
        {
            this.CalculateShape(bounds);
        }

        /// <summary>
        /// For bounds (21, 1, 20, 48), middleY is 25 and innerX 23, giving the outline (21,25),
        /// (23,3), (43,3), (43,25), (43,47), (23,47). The upper dot lands at (42, 12) and the lower
        /// at (42, 36); the Height - 6 terms shift them by under a pixel before Math.Ceiling.
        /// </summary>
        private void CalculateShape(Rectangle bounds)
        {
            int x = bounds.X;
            int y = bounds.Y;
            int middleY = (Math.Abs(bounds.Height) / 2) + y;
            int innerX = x + 2;
            this.mStates[0] = -1;
            this.mSegmentPoints = new Point[] { new Point(x, middleY), new Point(innerX, y + 2), new Point(innerX + bounds.Width, y + 2), new Point(x + bounds.Width + 2, middleY), new Point(innerX + bounds.Width, (y + bounds.Height) - 2), new Point(innerX, (y + bounds.Height) - 2) };
            this.mSegmentLength = (float)Math.Sqrt(Math.Pow(bounds.Height - 4.0, 2.0) + Math.Pow(2.0 + bounds.Width, 2.0)) + 3f;
            this.mUpperDot = new Rectangle((int)Math.Ceiling(bounds.X - 3.0 / (bounds.Height - 6.0) + 1.0 + bounds.Width), (int)Math.Ceiling(bounds.Height / 4 + bounds.Y - 1.5 + 2.0 / (bounds.Height - 6.0)), 3, 3);
            this.mLowerDot = new Rectangle((int)Math.Ceiling(bounds.X - 3.0 / (bounds.Height - 6.0) + 1.0 + bounds.Width), (int)Math.Ceiling(bounds.Height * 3 / 4 + bounds.Y - 1.5 - 2.0 / (bounds.Height - 6.0)), 3, 3);
        }
    }
}
