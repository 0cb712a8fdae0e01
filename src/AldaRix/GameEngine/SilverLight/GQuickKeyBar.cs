/*
 * Builds a row of clickable quick key slots and places skill animations over them. InitPartData
 * makes one button per item in QuickKeyItems, GridSize apart, and a click passes that slot's event
 * args to DPSelectedItem.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using Server.Data;
using Server.Tools;

namespace AldaRix.GameEngine.SilverLight
{
    public class QuickKeyItem
    {
        public int IDType;
        public int ID;
    }

    /// <summary>
    /// A row of quick key slots; a click on a slot reports its key.
    /// </summary>
    public class GQuickKeyBar : Canvas
    {
        public const int GridSize = 40;
        public List<QuickKeyItem> QuickKeyItems;
        public int QuickKeyType;
        public DPSelectedItemEventHandler DPSelectedItem;

        public void InitPartData()
        {
            for (int i = 0; i < QuickKeyItems.Count; i++)
            {
                DPSelectedItemEventArgs args = new DPSelectedItemEventArgs { IDType = QuickKeyItems[i].IDType, ID = QuickKeyItems[i].ID, Index = i };
                // Only magic IDs are looked up. Other items, or a lookup that gives null, leave
                // MagicType at 0.
                MagicInfoVO mi = args.IDType == (int)DPIDTypes.MagicID ? ConfigMagicInfos.GetMaigcInfoVOByCode(args.ID) : null;
                if (null != mi)
                {
                    args.MagicType = mi.MagicType;
                }

                GButton slot = AddNew<GButton>();
                Canvas.SetLeft(slot, i * GridSize);
                // args is made anew on each pass, so every slot reports its own item and index.
                // DPSelectedItem must be assigned before any slot is clicked.
                slot.MouseLeftButtonUp = (s, e) => DPSelectedItem(this, args);
            }
        }

        /// <summary>
        /// Starts the skill's animation over its slot; left/top are the bar's place in root.
        /// </summary>
        public void NewSkillAnimation(Canvas root, int magicCode, int index, int magicType, int left, int top)
        {
            Canvas animation = root.AddNew<Canvas>();
            animation.Name = StringUtil.substitute("SkillAnimation_{0}_{1}", magicCode, magicType);
            // For index 3 on a bar at left 100, the animation sits at 100 + 3 * 40 = 220.
            Canvas.SetLeft(animation, left + index * GridSize);
            Canvas.SetTop(animation, top);
        }
    }
}
