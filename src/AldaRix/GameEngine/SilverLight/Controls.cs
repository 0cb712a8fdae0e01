using AldaRix.Drawing;
using UnityEngine;

namespace AldaRix.GameEngine.SilverLight
{
    public class GLabel : Canvas
    {
        public string text;
    }

    /// <summary>
    /// An image; the art is not loaded, the element keeps its URL.
    /// </summary>
    public class GImage : Canvas
    {
        public string URL;
    }

    public class GButton : GLabel
    {
        public MouseButtonEventHandler MouseLeftButtonUp;
    }

    public class SolidColorBrush
    {
        public uint Color;

        public SolidColorBrush(uint color)
        {
            Color = color;
        }
    }

    public delegate void MouseButtonEventHandler(object sender, MouseEvent e);

    /// <summary>
    /// The pointer in screen pixels.
    /// </summary>
    public class MouseEvent
    {
        public Vector3 Position;

        public MouseEvent(Vector3 position)
        {
            Position = position;
        }
    }

    public class MousePosition
    {
        private readonly MouseEvent Event;

        public MousePosition(MouseEvent e)
        {
            Event = e;
        }

        /// <summary>
        /// The pointer in the element's own coordinates.
        /// </summary>
        public Point GetPosition(Canvas relativeTo)
        {
            double left = 0;
            double top = 0;
            for (Canvas element = relativeTo; null != element; element = element.Parent)
            {
                left += element.Left;
                top += element.Top;
            }
            return new Point((int)(Event.Position.x - left), (int)(Event.Position.y - top));
        }
    }

    public delegate void DPSelectedItemEventHandler(object sender, DPSelectedItemEventArgs e);

    /// <summary>
    /// What a part reports as chosen.
    /// </summary>
    public class DPSelectedItemEventArgs
    {
        public int ID;
        public int IDType;
        public int Index;
        public int MagicType;
    }
}
