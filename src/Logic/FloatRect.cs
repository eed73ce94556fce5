/*
 * An axis-aligned rectangle in single-precision floats, used for hit boxes. It can be built from
 * float or double values or from two corner points, and tested for overlap with another rectangle.
 */
using System;
using System.Windows;

namespace Runner.Logic
{
    public class FloatRect
    {
        public float X;
        public float Y;
        public float Width;
        public float Height;

        public float Left { get { return X; } }
        public float Right { get { return X + Width; } }
        public float Top { get { return Y; } }
        public float Bottom { get { return Y+Height; } }

        public FloatRect(float x, float y, float width, float height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        public FloatRect(double x, double y, double width, double height)
        {
            this.X = (float)x;
            this.Y = (float)y;
            this.Width = (float)width;
            this.Height = (float)height;
        }

        /// <summary>
        /// The corners may be given in any order. Taking the minimum of each axis and the absolute
        /// difference normalizes them, so (10,5) and (2,8) give X 2, Y 5, Width 8, Height 3.
        /// </summary>
        public FloatRect(Point a, Point b)
        {
            X = (float)Math.Min(a.X, b.X);
            Y = (float)Math.Min(a.Y, b.Y);
            Width = (float)Math.Abs(a.X - b.X);
            Height = (float)Math.Abs(a.Y - b.Y);
        }

        public FloatRect Copy()
        {
            return new FloatRect(X,Y,Width,Height);
        }

        public bool Intersects(FloatRect rect)
        {
            // The comparisons are strict, so rectangles that only share an edge still count as
            // intersecting: [0,10] and [10,20] on X overlap.
            return !(rect.Left > this.Right || rect.Right < this.Left || rect.Top > this.Bottom || rect.Bottom < this.Top);
        }
    }
}
