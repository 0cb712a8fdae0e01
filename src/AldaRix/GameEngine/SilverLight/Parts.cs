using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using UnityEngine;

namespace AldaRix.GameEngine.SilverLight
{
    /// <summary>
    /// The cross-server countdown: two texts and the choice to enter now (0) or later (1).
    /// </summary>
    public class KuafuDaojishiPart : Canvas
    {
        public GButton _OKBtn;
        public GButton _CancelBtn;
        public GLabel StaticText0;
        public GLabel StaticText1;
        public bool IsNeedDaojishi = true;
        public DPSelectedItemEventHandler DPSelectedItem;

        protected void Awake()
        {
            Width = 480;
            Height = 240;
            StaticText0 = AddNew<GLabel>();
            StaticText1 = AddNew<GLabel>();
            _OKBtn = AddNew<GButton>();
            _OKBtn.MouseLeftButtonUp = (s, e) => DPSelectedItem(this, new DPSelectedItemEventArgs { ID = 0 });
            _CancelBtn = AddNew<GButton>();
            _CancelBtn.MouseLeftButtonUp = (s, e) => DPSelectedItem(this, new DPSelectedItemEventArgs { ID = 1 });
        }

        public void SetTextInPrefabs(string btnOKText, string btnCancelText, string staticText0, string staticText1, bool isNeedDaojishi)
        {
            _OKBtn.text = btnOKText;
            _CancelBtn.text = btnCancelText;
            StaticText0.text = staticText0;
            StaticText1.text = staticText1;
            IsNeedDaojishi = isNeedDaojishi;
        }
    }

    /// <summary>
    /// The cross-server event's kill count.
    /// </summary>
    public class KuafuLianshaPart : Canvas
    {
        public DPSelectedItemEventHandler DPSelectedItem;
    }

    /// <summary>
    /// The territory: its buildings and the total-level award window.
    /// </summary>
    public class BuildMainPart : Canvas
    {
        public GButton _CloseBtn;
        public GButton _LevelAwardBtn;
        public Canvas LevelAwardWindow;
        /// <summary>
        /// The award states last sent by the server.
        /// </summary>
        public List<int> AwardState = new List<int>();

        protected void Awake()
        {
            _CloseBtn = AddNew<GButton>();
            _LevelAwardBtn = AddNew<GButton>();
        }

        /// <summary>
        /// Opens the award window under the given parent.
        /// </summary>
        public void ShowLevelAwardWindow(Transform parent)
        {
            if (null == LevelAwardWindow)
            {
                LevelAwardWindow = U3DUtils.NEW<Canvas>();
            }
            LevelAwardWindow.transform.SetParent(parent, false);
            LevelAwardWindow.Visibility = true;
        }

        public void UpDateAwardState(List<int> datalist)
        {
            AwardState = datalist;
        }
    }

    /// <summary>
    /// The treasure realm; it reports its own closing through Closehandler.
    /// </summary>
    public class CangBaoMiJingPart : Canvas
    {
        public DPSelectedItemEventHandler Closehandler;
    }

    public class BaodianGuidePart : Canvas
    {
        public enum GuideType
        {
            NeedZuanshi = 0,
        }

        public GuideType Type;
        public DPSelectedItemEventHandler DPSelectedItem;
    }

    /// <summary>
    /// The dungeon's small box; its message tells why the map can't be left.
    /// </summary>
    public class FubenBoxMini : Canvas
    {
        public GLabel MessageText;

        protected void Awake()
        {
            MessageText = AddNew<GLabel>();
            MessageText.Visibility = false;
        }

        public void ShowMessageText()
        {
            MessageText.Visibility = true;
        }
    }

    /// <summary>
    /// The tracked task and where it leads.
    /// </summary>
    public class TaskBoxMini : Canvas
    {
        public int TaskID;
        public int MapCode;
        public int ToPosX;
        public int ToPosY;
    }

    /// <summary>
    /// The menu icons, in a row.
    /// </summary>
    public class MenuIconBoxContainer : Canvas
    {
        public const int IconSize = 64;
        public GButton BuildIcon;
        public GButton CangBaoIcon;
        public List<GButton> Icons = new List<GButton>();

        protected void Awake()
        {
            BuildIcon = AddNew<GButton>();
            CangBaoIcon = AddNew<GButton>();
            Icons.Add(BuildIcon);
            Icons.Add(CangBaoIcon);
        }

        /// <summary>
        /// Lays the shown icons out from the left, one icon apart.
        /// </summary>
        public void ReSetIconPos()
        {
            int left = 0;
            foreach (GButton icon in Icons)
            {
                if (icon.Visibility)
                {
                    Canvas.SetLeft(icon, left);
                    left += IconSize;
                }
            }
        }
    }

    public class CtrlBar : Canvas
    {
        public GButton BaitanIcon;

        protected void Awake()
        {
            BaitanIcon = AddNew<GButton>();
        }
    }

    public class TopIconBox : Canvas
    {
        public GButton HefuIcon;
        public GButton JieRiIcon;

        protected void Awake()
        {
            HefuIcon = AddNew<GButton>();
            JieRiIcon = AddNew<GButton>();
        }
    }

    /// <summary>
    /// The locating part, which may open windows of its own.
    /// </summary>
    public class DingWeiPart : Canvas
    {
        public void CleanUpChildWindows()
        {
            foreach (Canvas child in new List<Canvas>(Children))
            {
                if (child is GChildWindow)
                {
                    Remove(child);
                }
            }
        }
    }

    /// <summary>
    /// The hint texts shown on the play screen, oldest first.
    /// </summary>
    public class HintPart : Canvas
    {
        public List<string> Hints = new List<string>();
    }
}
