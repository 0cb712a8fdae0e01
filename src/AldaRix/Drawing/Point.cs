namespace AldaRix.Drawing
{
    /// <summary>
    /// A point in whole pixels (or grid cells).
    /// </summary>
    public struct Point
    {
        public int X;
        public int Y;

        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// The bounds of an element in its own coordinates.
    /// </summary>
    public struct Rectangle
    {
        public double X;
        public double Y;
        public double Width;
        public double Height;

        public Rectangle(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public bool Contains(Point p)
        {
            return X <= p.X && p.X < X + Width && Y <= p.Y && p.Y < Y + Height;
        }
    }
}
