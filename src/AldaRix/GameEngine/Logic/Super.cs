using System.Collections.Generic;
using AldaRix.GameEngine.SilverLight;
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The play screen's shared services: hints, windows and the role's quick keys.
    /// </summary>
    public static class Super
    {
        /// <summary>
        /// The highest ZIndex given to a window so far; each new window goes on top.
        /// </summary>
        private static int TopZIndex = (int)GSpriteZIndex.GameInterface;

        /// <summary>
        /// Whether the network-waiting indicator is shown.
        /// </summary>
        public static bool NetWaiting;

        public static GData GData
        {
            get { return Global.Data; }
        }

        /// <summary>
        /// Shows the text in the play screen's hint part.
        /// </summary>
        public static void HintMainText(string text, int seconds, int hintType = 0)
        {
            PlayZone.GlobalPlayZone.GameHintPart.Hints.Add(text);
        }

        public static void HideNetWaiting()
        {
            NetWaiting = false;
        }

        /// <summary>
        /// Opens the guide window of the given type on the play screen.
        /// </summary>
        public static void ShowGuideWindow(BaodianGuidePart.GuideType guideType, DPSelectedItemEventHandler dpSelectedItemEventHandler)
        {
            GChildWindow guideWindow = U3DUtils.NEW<GChildWindow>();
            InitChildWindow(guideWindow, "baodianGuideWindow");
            BaodianGuidePart guidePart = U3DUtils.NEW<BaodianGuidePart>();
            guidePart.Type = guideType;
            guidePart.DPSelectedItem = dpSelectedItemEventHandler;
            guideWindow.SetContent(guideWindow.BodyPresenter, guidePart, 0, 0, false);
            PlayZone.GlobalPlayZone.Root.Children.Add(guideWindow);
        }

        /// <summary>
        /// Makes the role's main quick bar keys into the bar's items.
        /// </summary>
        public static void InitMainQuickKeys()
        {
            List<QuickKeyItem> items = new List<QuickKeyItem>();
            string keys = Global.Data.roleData.MainQuickBarKeys;
            if (!string.IsNullOrEmpty(keys))
            {
                foreach (string key in keys.Split('|'))
                {
                    string[] fields = key.Split(',');
                    items.Add(new QuickKeyItem { IDType = int.Parse(fields[0]), ID = int.Parse(fields[1]) });
                }
            }
            Global.Data.MainQuickKeyItems = items;
        }

        #region 窗口
        /// <summary>
        /// Titles the window and centres it on the screen, on top of the others.
        /// </summary>
        public static void InitChildWindow(GChildWindow childWindow, string title)
        {
            InitChildWindow1(childWindow, title);
            childWindow.Left = (Screen.width - childWindow.Width) / 2;
            childWindow.Top = (Screen.height - childWindow.Height) / 2;
        }

        /// <summary>
        /// Titles the window and puts it on top, where it stands.
        /// </summary>
        public static void InitChildWindow1(GChildWindow childWindow, string title)
        {
            childWindow.Title = title;
            BringToTop(childWindow);
        }

        public static void InitNoTitleWindow(NoTitleWindow noTitleWindow)
        {
            BringToTop(noTitleWindow);
        }

        public static void InitNoBorderWindow(NoBorderWindow noBorderWindow)
        {
            BringToTop(noBorderWindow);
        }

        public static void InitBitmapWindow(GBitmapWindow bitmapWindow)
        {
            BringToTop(bitmapWindow);
        }

        public static void CloseChildWindow(Canvas root, GChildWindow childWindow)
        {
            CloseWindow(root, childWindow);
        }

        /// <summary>
        /// Closes the child windows of that name among the children.
        /// </summary>
        public static void CloseChildWindow(UIElementCollection children, string name)
        {
            foreach (Canvas child in new List<Canvas>(children))
            {
                if (child is GChildWindow && child.Name == name)
                {
                    CloseWindow(child.Parent, child);
                }
            }
        }

        public static void CloseNoTitleWindow(Canvas root, NoTitleWindow noTitleWindow)
        {
            CloseWindow(root, noTitleWindow);
        }

        public static void CloseNoBorderWindow(Canvas root, NoBorderWindow noBorderWindow)
        {
            CloseWindow(root, noBorderWindow);
        }

        public static void CloseBitmapWindow(Canvas root, GBitmapWindow bitmapWindow)
        {
            CloseWindow(root, bitmapWindow);
        }

        private static void BringToTop(Canvas window)
        {
            Canvas.SetZIndex(window, ++TopZIndex);
        }

        /// <summary>
        /// Hides the window, takes it out of the tree under root and destroys it.
        /// </summary>
        private static void CloseWindow(Canvas root, Canvas window)
        {
            if (null != window)
            {
                window.Visibility = false;
                root.Remove(window);
                Object.Destroy(window.gameObject);
            }
        }
        #endregion
    }
}
