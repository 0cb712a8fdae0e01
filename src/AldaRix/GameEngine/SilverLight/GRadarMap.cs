using System.Collections.Generic;

namespace AldaRix.GameEngine.SilverLight
{
    /// <summary>
    /// The minimap with the map's name and six buttons, which report their index as the ID.
    /// </summary>
    public class GRadarMap : Canvas
    {
        public GImage MiniMap;
        public GLabel MapName;
        public List<GButton> Buttons = new List<GButton>();
        public double ScalingX;
        public double ScalingY;
        public DPSelectedItemEventHandler DPSelectedItem;

        protected void Awake()
        {
            MiniMap = AddNew<GImage>();
            MapName = AddNew<GLabel>();
            for (int i = 0; i < 6; i++)
            {
                int id = i;
                GButton button = AddNew<GButton>();
                button.MouseLeftButtonUp = (s, e) => DPSelectedItem(this, new DPSelectedItemEventArgs { ID = id });
                Buttons.Add(button);
            }
        }
    }
}
