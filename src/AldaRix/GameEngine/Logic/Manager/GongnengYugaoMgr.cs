using System.Collections.Generic;
using AldaRix.GameEngine.SilverLight;

namespace AldaRix.GameEngine.Logic.Manager
{
    /// <summary>
    /// The menu icons of the features the role has opened.
    /// </summary>
    public static class GongnengYugaoMgr
    {
        /// <summary>
        /// Records whether each menu icon is shown, then shows it.
        /// </summary>
        public static void ShowAllIcon(Dictionary<int, bool> stateRec)
        {
            List<GButton> icons = PlayZone.GlobalPlayZone.GameMenuIconBoxContainer.Icons;
            for (int i = 0; i < icons.Count; i++)
            {
                stateRec[i] = icons[i].Visibility;
                icons[i].Visibility = true;
            }
        }

        /// <summary>
        /// Puts back the states that ShowAllIcon recorded.
        /// </summary>
        public static void RestoreOpenState(Dictionary<int, bool> stateRec)
        {
            List<GButton> icons = PlayZone.GlobalPlayZone.GameMenuIconBoxContainer.Icons;
            foreach (KeyValuePair<int, bool> state in stateRec)
            {
                icons[state.Key].Visibility = state.Value;
            }
        }
    }
}
