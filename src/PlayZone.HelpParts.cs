/*
 * Builds the main quick-key bar and the radar map, keeps the leader's experience bar and portrait
 * in step with Global.Data.roleData, and drives the target portrait for roles, fake roles,
 * monsters, bosses, gather objects and JunQi flags. ShowObjectRoleFace records ObjectFaceType,
 * objectFaceID and OtherFaceType, and NotifyRoleFace and NotifyLeaderRoleFace read them later so
 * that only the selected target's bars are refreshed. NotifyLeaderRoleFace only raises
 * bRefreshRoleFace, and RefreshRoleFace does the redraw when it next runs. Child, no-title,
 * no-border and bitmap windows are kept in parallel lists. Each Init call registers a window and
 * the matching Close call removes it, so the mouse hit-tests and the topmost-window search see
 * only the windows that are registered.
 */
using System;

using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.SilverLight;
using AldaRix.Tools.AStarLib;
using Server.Protocol;
using Server.Data;
using Server.Tools;
using Server.Config;
using AldaRix.GameFramework.Logic;

using C2S = Server.Protocol.ClientNetEvent;
using SilverLight = AldaRix.GameEngine.SilverLight;
using UnityEngine;
using System.Text;

public partial class PlayZone : BasePlayZone, ISystemHelpPart
{
    /// <summary>
    /// 初始化快捷欄
    /// </summary>
    protected void InitMainQuickKeyBar()
    {
        // Called first so that any setup it does is in place before the bar takes its items from
        // Super.GData below.
        Super.InitMainQuickKeys();

        MainQuickBar = U3DUtils.NEW<GQuickKeyBar>();
        MainQuickBar.QuickKeyItems = Super.GData.MainQuickKeyItems;
        MainQuickBar.QuickKeyType = (int)GQuickKeyTypes.MainInterface;
        // Only magic-ID selections play the new-skill animation. The grid origin is expressed in
        // Root space by adding BottomMenu's canvas offset to the bar's own offset. For example,
        // BottomMenu at left 200 plus the bar at 43 gives gridLeft 243. The casts truncate the
        // double offsets.
        MainQuickBar.DPSelectedItem = (sender, e) =>
        {
            if (e.IDType == (int)DPIDTypes.MagicID)
            {
                int gridLeft = (int)(SilverLight.Canvas.GetLeft(BottomMenu) + SilverLight.Canvas.GetLeft(MainQuickBar));
                int gridTop = (int)(SilverLight.Canvas.GetTop(BottomMenu) + SilverLight.Canvas.GetTop(MainQuickBar));
                MainQuickBar.NewSkillAnimation(Root, e.ID, e.Index, e.MagicType, gridLeft, gridTop);
            }
        };

        // Runs after the items, the bar type and the handler are set, so the part data is built
        // from the finished configuration.
        MainQuickBar.InitPartData();

        // These offsets are relative to BottomMenu, because the bar is placed inside it. The
        // selection handler above depends on that when it adds the two offsets together.
        SilverLight.Canvas.SetLeft(MainQuickBar, 43);
        SilverLight.Canvas.SetTop(MainQuickBar, 43);
        SilverLight.Canvas.SetZIndex(MainQuickBar, 2);

        // The bar is parented to BottomMenu rather than Root. That is why the handler sums both
        // canvas offsets to find the grid in Root coordinates.
        BottomMenu.Children.Add(MainQuickBar);
    }

    /// <summary>
    /// 初始化其他角色界面快捷欄
    /// </summary>
    protected void InitOtherQuickKeyBar()
    {
    }

    /// <summary>
    /// 通知主界面頭像經驗條
    /// </summary>
    protected void NotifyLeaderRoleInterPower()
    {
    }

    /// <summary>
    /// 顯示人物經驗條
    /// </summary>
    protected void RefreshLeaderExprienceBar()
    {
        // The requirement comes from LevelUpExperienceList indexed by level, then scaled by the
        // proportion stored for ChangeLifeCount if one exists. For example, table entry 2000 with
        // proportion 1.5 gives 3000. Experience 1500 then shows 0.5 and the text "1500 / 3000".
        // When no proportion is found, the raw table entry is used.
        double needExperience = 0;
        if (Global.Data.roleData.Level <= Global.Data.LevelUpExperienceList.Length - 1)
        {
            needExperience = Global.Data.LevelUpExperienceList[Math.Min(Global.Data.roleData.Level, Global.Data.LevelUpExperienceList.Length - 1)];
            double experienceProportion = 0;
            if (Global.Data.LevelUpExpProportionList.TryGetValue(Global.Data.roleData.ChangeLifeCount, out experienceProportion))
            {
                needExperience = needExperience * experienceProportion;
            }

            // A requirement of zero or less clears the text and empties the bar instead of
            // dividing by it.
            if (needExperience > 0)
            {
                LeaderExperience.EXPPercent = Global.Data.roleData.Experience / needExperience;
                StringBuilder sb = new StringBuilder();
                sb.Append(Global.Data.roleData.Experience).Append(" / ").Append(needExperience);
                LeaderExperience.ExpValue = sb.ToString();
            }
            else
            {
                LeaderExperience.ExpValue = string.Empty;
                LeaderExperience.EXPPercent = 0;
            }
        }
        else
        {
            // Past the end of the level table there is no next requirement, so the bar is drawn
            // full and only the raw experience is shown.
            LeaderExperience.EXPPercent = 1;
            LeaderExperience.ExpValue = Global.Data.roleData.Experience.ToString();
        }
    }

    /// <summary>
    /// 刷新玩家頭象
    /// </summary>
    public void RefreshRoleFace()
    {
        // bRefreshRoleFace is raised by NotifyLeaderRoleFace. It is cleared below even when
        // LeaderRoleFace is null, so a refresh requested before the portrait exists is dropped.
        if (bRefreshRoleFace)
        {
            if(null != LeaderRoleFace)
            {
                double needLife = 0;
                if (Global.Data.roleData.MaxLifeV > 0)
                {
                    needLife = Global.Data.roleData.MaxLifeV;
                    // Writes the clamped value back into roleData, not only into the display. For
                    // example, LifeV 1200 with MaxLifeV 1000 becomes 1000, which shows 1.0 and
                    // "1000/1000". When MaxLifeV is 0, the life bar keeps its previous values.
                    Global.Data.roleData.LifeV = Math.Min(Global.Data.roleData.LifeV, (int)needLife);
                    LeaderRoleFace.LifePercent = Global.Data.roleData.LifeV / needLife;
                    LeaderRoleFace.LifeText = StringUtil.substitute("{0}/{1}", Global.Data.roleData.LifeV, needLife);
                }

                double needMagic = 0;
                if (Global.Data.roleData.MaxMagicV > 0)
                {
                    needMagic = Global.Data.roleData.MaxMagicV;
                    // Mana gets the same clamp and write-back as life. A MaxMagicV of 0 leaves the
                    // mana bar untouched.
                    Global.Data.roleData.MagicV = Math.Min(Global.Data.roleData.MagicV, (int)needMagic);
                    LeaderRoleFace.MagicPercent = Global.Data.roleData.MagicV / needMagic;
                    LeaderRoleFace.MagicText = StringUtil.substitute("{0}/{1}", Global.Data.roleData.MagicV, needMagic);
                }

                // The level line is built from a language-looked-up pattern filled with the level
                // and ChangeLifeCount.
                LeaderRoleFace.VLevel = StringUtil.substitute(Global.GetLang("{0}[{1}转]"), Global.Data.roleData.Level.ToString(), Global.Data.roleData.ChangeLifeCount.ToString());
                LeaderRoleFace.VipLev = Global.GetVIPLeve();
            }
            bRefreshRoleFace = false;
        }
    }

    /// <summary>
    /// 通知玩家頭像欄
    /// </summary>
    protected void NotifyLeaderRoleFace(int enemyRoleID,bool refreshLeader = true)
    {
        // Only marks the leader portrait as stale. The actual redraw happens in RefreshRoleFace.
        if (refreshLeader)
            bRefreshRoleFace = true;

        if (null == ObjectRoleFace)
            return;
        // The method continues when either ObjectRoleFace or MonsterFace is visible, and stops
        // only when both are hidden.
        if (!ObjectRoleFace.Visibility)
            if (!MonsterFace.Visibility)
                return;
        // Updates only the currently selected target. Events for any other ID are ignored here.
        if (objectFaceID != enemyRoleID)
            return;

        // Only Other and FakeRole targets are refreshed here. Monster, boss and flag bars are
        // updated in NotifyRoleFace.
        if (ObjectFaceType == GSpriteTypes.Other)
        {
            RoleData otherRoleData = null;
            // A missing role leaves the portrait as it was. Life and magic ratios are written only
            // when their maximum is positive.
            if (Global.Data.OtherRoles.ContainsKey(objectFaceID))
            {
                Global.Data.OtherRoles.TryGetValue(objectFaceID, out otherRoleData);
                ObjectRoleFace.VLevel = Global.FormatRoleLevel(otherRoleData);
                ObjectRoleFace.RoleID = otherRoleData.RoleID;
                ObjectRoleFace.ObjectFaceType = GSpriteTypes.Other;
                ObjectRoleFace.StallName = otherRoleData.StallName;

                if (otherRoleData.MaxLifeV > 0)
                {
                    ObjectRoleFace.LifePercent = (double)otherRoleData.LifeV / (double)otherRoleData.MaxLifeV;
                }
                if (otherRoleData.MaxMagicV > 0)
                {
                    ObjectRoleFace.MagicPercent = (double)otherRoleData.MagicV / (double)otherRoleData.MaxMagicV;
                }
            }
        }
        else if (ObjectFaceType == GSpriteTypes.FakeRole)
        {
            FakeRoleData fakeRoleData = null;
            if (Global.Data.FakeRoles.ContainsKey(objectFaceID))
            {
                Global.Data.FakeRoles.TryGetValue(objectFaceID, out fakeRoleData);
                ObjectRoleFace.VLevel = Global.FormatRoleLevel(fakeRoleData.MyRoleDataMini);
                ObjectRoleFace.RoleID = fakeRoleData.MyRoleDataMini.RoleID;
                ObjectRoleFace.ObjectFaceType = GSpriteTypes.FakeRole;

                if (fakeRoleData.MyRoleDataMini.MaxLifeV > 0)
                {
                    ObjectRoleFace.LifePercent = (double)fakeRoleData.MyRoleDataMini.LifeV / (double)fakeRoleData.MyRoleDataMini.MaxLifeV;
                }
                if (fakeRoleData.MyRoleDataMini.MaxMagicV > 0)
                {
                    ObjectRoleFace.MagicPercent = (double)fakeRoleData.MyRoleDataMini.MagicV / (double)fakeRoleData.MyRoleDataMini.MaxMagicV;
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the attacker through NotifyLeaderRoleFace first. Then it refreshes the injured
    /// unit, but only if that unit is the selected target. refreshLeader defaults to false here, so
    /// combat events do not redraw the leader portrait unless asked.
    /// </summary>
    protected void NotifyRoleFace(int injuredRoleID, int attackerRoleID, bool refreshLeader = false)
    {
        NotifyLeaderRoleFace(attackerRoleID, refreshLeader);

        // OtherFaceTypes.None means no target portrait is active, so nothing is refreshed.
        if (OtherFaceType == OtherFaceTypes.None || objectFaceID != injuredRoleID)
            return;

        if (ObjectFaceType == GSpriteTypes.Monster)
        {
            MonsterData monsterData = null;
            if (Global.Data.SystemMonsters.TryGetValue(objectFaceID, out monsterData))
            {
                ObjectRoleFace.ObjectFaceType = GSpriteTypes.Monster;
                if (monsterData.MaxLifeV > 0)
                {
                    // A boss bar receives the raw LifeV and handles its own segments through
                    // UpdateLife. A normal monster bar receives a ratio.
                    if (OtherFaceType == OtherFaceTypes.BOSS)
                    {
                        BossFace.UpdateLife(monsterData.LifeV);
                    }
                    else if (OtherFaceType == OtherFaceTypes.Monster)
                    {
                        MonsterFace.LifePercent = monsterData.LifeV / monsterData.MaxLifeV;
                    }
                }
            }
        }
        else if (ObjectFaceType == GSpriteTypes.BiaoChe)
        {
            if (Global.Data.BiaoChes.ContainsKey(objectFaceID))
            {

            }
        }
        else if (ObjectFaceType == GSpriteTypes.JunQi)
        {
            if (Global.Data.JunQis.ContainsKey(objectFaceID))
            {

            }
        }
        else if (ObjectFaceType == GSpriteTypes.Other)
        {
            RoleData otherRoleData = null;
            if (Global.Data.OtherRoles.ContainsKey(objectFaceID))
            {
                Global.Data.OtherRoles.TryGetValue(objectFaceID, out otherRoleData);
                // Refreshes level, ID, stall name and bar ratios, the same way as the matching
                // branch in NotifyLeaderRoleFace.
                ObjectRoleFace.ObjectFaceType = GSpriteTypes.Other;
                ObjectRoleFace.VLevel = Global.FormatRoleLevel(otherRoleData);
                ObjectRoleFace.RoleID = otherRoleData.RoleID;
                ObjectRoleFace.StallName = otherRoleData.StallName;

                if (otherRoleData.MaxLifeV > 0)
                {
                    ObjectRoleFace.LifePercent = (double)otherRoleData.LifeV / (double)otherRoleData.MaxLifeV;
                }
                if (otherRoleData.MaxMagicV > 0)
                {
                    ObjectRoleFace.MagicPercent = (double)otherRoleData.MagicV / (double)otherRoleData.MaxMagicV;
                }
            }
        }
        else if (ObjectFaceType == GSpriteTypes.FakeRole)
        {
            FakeRoleData fakeRoleData = null;
            if (Global.Data.FakeRoles.ContainsKey(objectFaceID))
            {
                Global.Data.FakeRoles.TryGetValue(objectFaceID, out fakeRoleData);
                ObjectRoleFace.ObjectFaceType = GSpriteTypes.FakeRole;
                ObjectRoleFace.VLevel = Global.FormatRoleLevel(fakeRoleData.MyRoleDataMini);
                // The RoleID here comes from FakeRoleID, as in ShowObjectRoleFace.
                ObjectRoleFace.RoleID = fakeRoleData.FakeRoleID;

                if (fakeRoleData.MyRoleDataMini.MaxLifeV > 0)
                {
                    ObjectRoleFace.LifePercent = (double)fakeRoleData.MyRoleDataMini.LifeV / (double)fakeRoleData.MyRoleDataMini.MaxLifeV;
                }
                if (fakeRoleData.MyRoleDataMini.MaxMagicV > 0)
                {
                    ObjectRoleFace.MagicPercent = (double)fakeRoleData.MyRoleDataMini.MagicV / (double)fakeRoleData.MyRoleDataMini.MaxMagicV;
                }
            }
        }
    }

    #region 子窗口管理
    /// <summary>
    /// 關閉子窗口
    /// </summary>
    /// <param name="childWindow">子窗口</param>
    protected void CloseChildWindow(GChildWindow childWindow)
    {
        // The window is removed from ChildWindowList before Super closes it. After this, the
        // hit-test and topmost-window searches no longer consider it.
        Global.ArrayRemove<GChildWindow>(ChildWindowList, childWindow);
        Super.CloseChildWindow(Root, childWindow);
    }

    /// <summary>
    /// 初始化子窗口（居中）
    /// </summary>
    /// <param name="childWindow">子窗口</param>
    /// <param name="title">標題</param>
    protected void InitChildWindow(GChildWindow childWindow, string title)
    {
        // Super initialises the window, then it is registered locally. Any window opened this way
        // must be closed through CloseChildWindow to leave the list.
        Super.InitChildWindow(childWindow, title);
        ChildWindowList.Add(childWindow);
    }

    /// <summary>
    /// 初始化子窗口（可自定義位置）
    /// </summary>
    /// <param name="childWindow">子窗口</param>
    /// <param name="title">標題</param>
    protected void InitChildWindow1(GChildWindow childWindow, string title)
    {
        // Same registration as InitChildWindow, but uses Super's InitChildWindow1 setup.
        Super.InitChildWindow1(childWindow, title);
        ChildWindowList.Add(childWindow);
    }

    protected void LimitChildWindowRange(GChildWindow childWindow)
    {
        // Gives the window the scene's current map point.
        childWindow.MapPoint = scene.GetMapPoint();
    }

    /// <summary>
    /// 關閉最頂層的子窗口（無Esc熱鍵引用）
    /// </summary>
    /// <returns></returns>
    protected bool CloseMostTopChildWindow()
    {
        // Scans only visible windows and keeps the one whose z-index is strictly greater than the
        // best found so far, starting from 0. A window at z-index 0 or below is never chosen. On
        // ties the earlier list entry wins: z-indices 3, 5, 5 pick the second window.
        bool result = false;

        if (ChildWindowList.Count <= 0)
            return result;

        int zindex = 0;
        GChildWindow topWindow = null;
        for (int i = 0; i < ChildWindowList.Count; i++)
        {
            if (!ChildWindowList[i].Visibility)
                continue;

            int window_ZIndex = SilverLight.Canvas.GetZIndex(ChildWindowList[i]);
            if (window_ZIndex > zindex)
            {
                zindex = window_ZIndex;
                topWindow = ChildWindowList[i];
            }
        }

        if (null != topWindow)
        {
            result = true;
            // The chosen window is told to close through NotifyClose with -1. The method returns
            // true so the caller knows a window was handled.
            topWindow.NotifyClose(-1);
        }

        return result;
    }

    /// <summary>
    /// Uses the same visible-only, strictly-greater-than-zero z-index search as
    /// CloseMostTopChildWindow, but returns the window without closing it. It returns null when
    /// none qualifies.
    /// </summary>
    protected GChildWindow GetMostTopChildWindow()
    {
        if (ChildWindowList.Count <= 0)
            return null;

        int zindex = 0;
        GChildWindow topWindow = null;
        for (int i = 0; i < ChildWindowList.Count; i++)
        {
            if (!ChildWindowList[i].Visibility)
                continue;

            int window_ZIndex = SilverLight.Canvas.GetZIndex(ChildWindowList[i]);
            if (window_ZIndex > zindex)
            {
                zindex = window_ZIndex;
                topWindow = ChildWindowList[i];
            }
        }

        return topWindow;
    }

    /// <summary>
    /// 測試滑鼠是否進了子窗口
    /// </summary>
    /// <param name="e">鍵鼠事件參數</param>
    /// <returns></returns>
    public bool MouseInAnyChildWindow(MouseEvent e)
    {
        // Converts the mouse position into each visible window's local coordinates and tests it
        // against that window's bounds. The first hit returns true.
        for (int i = 0; i < ChildWindowList.Count; i++)
        {
            if (!ChildWindowList[i].Visibility)
                continue;

            AldaRix.Drawing.Point localPoint = new MousePosition(e).GetPosition(ChildWindowList[i]);
            if (ChildWindowList[i].GetBoundsRect().Contains(localPoint))
            {
                // The cursor switches to the hand only while the current cursor ID is below
                // GImageCursor. IDs at or above it are left unchanged.
                if (Global.Data.GameCursorImageID < (int)GameCursorImages.GImageCursor)
                {
                    Global.SetGlobalGameCursor(null, (int)GameCursorImages.BtnHandCursor);
                }
                return true;
            }
        }
        return false;
    }
    #endregion 子窗口管理

    #region 無標題對話框管理
    /// <summary>
    /// 關閉無標題對話框
    /// </summary>
    /// <param name="noTitleWindow">無標題窗口</param>
    protected void CloseNoTitleWindow(NoTitleWindow noTitleWindow)
    {
        // Removes the window from the list before Super closes it, so MouseInAnyNoTitleWindow
        // stops testing it.
        Global.ArrayRemove<NoTitleWindow>(NoTitleWindowList, noTitleWindow);
        Super.CloseNoTitleWindow(Root, noTitleWindow);
    }

    /// <summary>
    /// 初始化無標題對話框
    /// </summary>
    /// <param name="noTitleWindow">無標題窗口</param>
    protected void InitNoTitleWindow(NoTitleWindow noTitleWindow)
    {
        // Registers the window after Super's setup. CloseNoTitleWindow is the matching removal.
        Super.InitNoTitleWindow(noTitleWindow);
        NoTitleWindowList.Add(noTitleWindow);
    }

    protected void LimitNoTitleWindowRange(NoTitleWindow noTitleWindow)
    {
        // Gives the window the scene's current map point, the same as LimitChildWindowRange.
        noTitleWindow.MapPoint = scene.GetMapPoint();
    }

    /// <summary>
    /// 測試滑鼠是否進了無標題窗口
    /// </summary>
    /// <param name="e">鍵鼠事件參數</param>
    /// <returns></returns>
    public bool MouseInAnyNoTitleWindow(MouseEvent e)
    {
        // Same hit-test as MouseInAnyChildWindow: hidden windows are skipped and the first bounds
        // hit returns true.
        for (int i = 0; i < NoTitleWindowList.Count; i++)
        {
            if (!NoTitleWindowList[i].Visibility)
                continue;

            AldaRix.Drawing.Point localPoint = new MousePosition(e).GetPosition(NoTitleWindowList[i]);
            if (NoTitleWindowList[i].GetBoundsRect().Contains(localPoint))
            {
                if (Global.Data.GameCursorImageID < (int)GameCursorImages.GImageCursor)
                {
                    Global.SetGlobalGameCursor(null, (int)GameCursorImages.BtnHandCursor);
                }
                return true;
            }
        }
        return false;
    }
    #endregion 無標題對話框管理

    /// <summary>
    /// 取消NPC對話框通過Esc熱鍵
    /// </summary>
    /// <returns></returns>
    protected bool CancelNPCDialogWindows()
    {
        // Each of the four NPC windows is checked on its own. Every open one is closed, not just
        // the first. The result is true if any window was closed.
        bool result = false;

        if (IsShowNPCDialogWindow())
        {
            result = true;
            CloseNPCDialogWindow();
        }
        if (IsShowNPCLuaDialogWindow())
        {
            result = true;
            CloseNPCLuaDialogWindow();
        }
        if (IsShowNPCNewTaskWindow())
        {
            result = true;
            CloseNPCNewTaskWindow();
        }
        if (IsShowNPCDoingTaskWindow())
        {
            result = true;
            CloseNPCDoingTaskWindow();
        }

        return result;
    }
    #region 無邊框窗口管理
    /// <summary>
    /// 關閉無邊框窗口
    /// </summary>
    /// <param name="noBorderWindow">無邊框窗口</param>
    protected void CloseNoBorderWindow(NoBorderWindow noBorderWindow)
    {
        // Removes the window from the list before Super closes it, so MouseInAnyNoBorderWindow
        // stops testing it.
        Global.ArrayRemove<NoBorderWindow>(NoBorderWindowList, noBorderWindow);
        Super.CloseNoBorderWindow(Root, noBorderWindow);
    }

    /// <summary>
    /// 初始化無邊框窗口
    /// </summary>
    /// <param name="noBorderWindow">無邊框窗口</param>
    protected void InitNoBorderWindow(NoBorderWindow noBorderWindow)
    {
        // Registers the window after Super's setup. CloseNoBorderWindow is the matching removal.
        Super.InitNoBorderWindow(noBorderWindow);
        NoBorderWindowList.Add(noBorderWindow);
    }

    /// <summary>
    /// 測試滑鼠是否進了無邊框窗口
    /// </summary>
    /// <param name="e">鍵鼠事件參數</param>
    /// <returns></returns>
    protected bool MouseInAnyNoBorderWindow(MouseEvent e)
    {
        // Tests every registered window against the mouse, whether visible or not. The first
        // bounds hit returns true.
        for (int i = 0; i < NoBorderWindowList.Count; i++)
        {
            AldaRix.Drawing.Point localPoint = new MousePosition(e).GetPosition(NoBorderWindowList[i]);
            if (NoBorderWindowList[i].GetBoundsRect().Contains(localPoint))
            {
                if (Global.Data.GameCursorImageID < (int)GameCursorImages.GImageCursor)
                {
                    Global.SetGlobalGameCursor(null, (int)GameCursorImages.BtnHandCursor);
                }
                return true;
            }
        }
        return false;
    }
    #endregion 無邊框窗口管理

    #region 不規則對話框管理
    /// <summary>
    /// 關閉不規則窗口
    /// </summary>
    /// <param name="bitmapWindow">不規則窗口</param>
    protected void CloseBitmapWindow(GBitmapWindow bitmapWindow)
    {
        // Removes the window from the list before Super closes it, so MouseInAnyBitmapWindow stops
        // testing it.
        Global.ArrayRemove<GBitmapWindow>(BitmapWindowList, bitmapWindow);
        Super.CloseBitmapWindow(Root, bitmapWindow);
    }

    /// <summary>
    /// 初始化不規則窗口
    /// </summary>
    /// <param name="bitmapWindow">不規則窗口</param>
    protected void InitBitmapWindow(GBitmapWindow bitmapWindow)
    {
        // Registers the window after Super's setup. CloseBitmapWindow is the matching removal.
        Super.InitBitmapWindow(bitmapWindow);
        BitmapWindowList.Add(bitmapWindow);
    }


    /// <summary>
    /// Same bounds test as the no-border version: every registered window is checked, with no
    /// visibility filter, and the cursor rule matches the other hit-tests.
    /// </summary>
    protected bool MouseInAnyBitmapWindow(MouseEvent e)
    {
        for (int i = 0; i < BitmapWindowList.Count; i++)
        {
            AldaRix.Drawing.Point localPoint = new MousePosition(e).GetPosition(BitmapWindowList[i]);
            if (BitmapWindowList[i].GetBoundsRect().Contains(localPoint))
            {
                if (Global.Data.GameCursorImageID < (int)GameCursorImages.GImageCursor)
                {
                    Global.SetGlobalGameCursor(null, (int)GameCursorImages.BtnHandCursor);
                }
                return true;
            }
        }
        return false;
    }

    #endregion 不規則對話框管理

    /// <summary>
    /// 設置目標頭像的顯示類型
    /// </summary>
    /// <param name="type">0:角色 1:怪物 2:BOSS</param>
    private void SetFaceVisiable(int type)
    {
        // Shows at most one of the three faces. Type 0, 1 or 2 selects one, and any other value,
        // such as 3 or -1, hides all three.
        ObjectRoleFace.Visibility = (type == 0);
        MonsterFace.Visibility = (type == 1);
        BossFace.Visibility = (type == 2);
    }

    /// <summary>
    /// 顯示目標頭像
    /// </summary>
    protected void ShowObjectRoleFace(SpriteNotifyEventArgs e)
    {
        if (null == ObjectRoleFace)
            return;

        // The target type and ID are recorded before any lookup. NotifyRoleFace and
        // NotifyLeaderRoleFace later compare against these, even if the lookup below finds
        // nothing.
        ObjectFaceType = e.SpriteType;
        objectFaceID = e.RoleID;

        if (ObjectFaceType == GSpriteTypes.Other)
        {
            // OtherFaceType is set to Other whether or not the role is found in OtherRoles.
            OtherFaceType = OtherFaceTypes.Other;
            RoleData otherRoleData = null;
            if (Global.Data.OtherRoles.ContainsKey(objectFaceID))
            {
                SwitchMainUI(true);
                SetFaceVisiable(0);
                Global.Data.OtherRoles.TryGetValue(objectFaceID, out otherRoleData);
                ObjectRoleFace.VSName = Global.FormatRoleName(otherRoleData);
                ObjectRoleFace.ShowName = Global.FormatShowName(otherRoleData);
                ObjectRoleFace.VLevel = Global.FormatRoleLevel(otherRoleData);
                ObjectRoleFace.RoleID = otherRoleData.RoleID;
                ObjectRoleFace.isTeam = otherRoleData.TeamID > 0;
                ObjectRoleFace.ObjectFaceType = GSpriteTypes.Other;
                // The portrait path combines the original occupation ID with the sex value. If
                // CalcOriginalOccupationID gives 2 and RoleSex is 1, the path is
                // "WWWPng/Face/21_0.png".
                string photoUrl = StringUtil.substitute("WWWPng/Face/{0}{1}_0.png", Global.CalcOriginalOccupationID(otherRoleData.Occupation), otherRoleData.RoleSex);
                ObjectRoleFace.RolePhotoUrl = photoUrl;
                ObjectRoleFace.Visibility = true;
                ObjectRoleFace.StallName = otherRoleData.StallName;

                // TeamMode mirrors the isTeam flag: true exactly when TeamID is positive.
                if (otherRoleData.TeamID <= 0)
                {
                    ObjectRoleFace.TeamMode = false;
                }
                else
                {
                    ObjectRoleFace.TeamMode = true;
                }

                if (otherRoleData.MaxLifeV > 0)
                {
                    ObjectRoleFace.LifePercent = (double)otherRoleData.LifeV / (double)otherRoleData.MaxLifeV;
                }
                if (otherRoleData.MaxMagicV > 0)
                {
                    ObjectRoleFace.MagicPercent = (double)otherRoleData.MagicV / (double)otherRoleData.MaxMagicV;
                }
            }
        }
        else if (ObjectFaceType == GSpriteTypes.FakeRole)
        {
            // This branch fills name, level, ID, portrait and team mode but not the life or magic
            // ratios. Those are set by the later Notify calls for this target.
            OtherFaceType = OtherFaceTypes.Other;
            FakeRoleData fakeRoleData = null;
            if (Global.Data.FakeRoles.ContainsKey(objectFaceID))
            {
                SwitchMainUI(true);
                SetFaceVisiable(0);
                Global.Data.FakeRoles.TryGetValue(objectFaceID, out fakeRoleData);
                ObjectRoleFace.VSName = Global.FormatRoleName(fakeRoleData.MyRoleDataMini);
                ObjectRoleFace.ShowName = Global.FormatShowName(fakeRoleData.MyRoleDataMini);
                ObjectRoleFace.VLevel = Global.FormatRoleLevel(fakeRoleData.MyRoleDataMini);
                ObjectRoleFace.RoleID = fakeRoleData.FakeRoleID;
                ObjectRoleFace.ObjectFaceType = GSpriteTypes.FakeRole;
                string photoUrl = StringUtil.substitute("WWWPng/Face/{0}{1}_0.png", Global.CalcOriginalOccupationID(fakeRoleData.MyRoleDataMini.Occupation), fakeRoleData.MyRoleDataMini.RoleSex);
                ObjectRoleFace.RolePhotoUrl = photoUrl;
                ObjectRoleFace.Visibility = true;

                if (fakeRoleData.MyRoleDataMini.TeamID <= 0)
                {
                    ObjectRoleFace.TeamMode = false;
                }
                else
                {
                    ObjectRoleFace.TeamMode = true;
                }
            }
        }
        else if (ObjectFaceType == GSpriteTypes.Monster)
        {
            MonsterData monsterData = null;
            if (Global.Data.SystemMonsters.ContainsKey(objectFaceID))
            {
                ObjectRoleFace.ObjectFaceType = GSpriteTypes.Monster;
                Global.Data.SystemMonsters.TryGetValue(objectFaceID, out monsterData);
                SwitchMainUI(true);
                // A monster target uses MonsterFace or BossFace, so the role portrait is hidden
                // first.
                if (ObjectRoleFace.Visibility)
                {
                    ObjectRoleFace.Visibility = false;
                }

                if (null == monsterData)
                    return;

                //採集物
                if (monsterData.MonsterType == 1101)
                {
                    if (!caijiBar.Visibility)
                    {
                        caijiBar.Visibility = true;
                        caijiBar.StartCaiJi(monsterData.MasterRoleID, (int)monsterData.LifeV, CaijiTypes.ByLife);
                    }
                    SetFaceVisiable(3);
                    OtherFaceType = OtherFaceTypes.CAIJI;
                }
                else
                {
                    // The monster's XueTiaoType config chooses the bar. A length other than 2, or
                    // a first element of 1, gives the plain monster face. A first element of 2
                    // gives the boss face. Any other pair changes no face and leaves OtherFaceType
                    // at its previous value.
                    MonsterVO monsterVO = ConfigMonsters.GetMonsterXmlNodeByID(monsterData.ExtensionID);
                    int[] xueTiaoType = monsterVO.XueTiaoType;
                    if (xueTiaoType.Length != 2 || xueTiaoType[0] == 1)
                    {
                        OtherFaceType = OtherFaceTypes.Monster;
                        MonsterFace.RoleID = monsterData.RoleID;
                        MonsterFace.VLevel = monsterData.MonsterLevel.ToString();
                        MonsterFace.VSName = monsterData.RoleName;
                        if (monsterData.MaxLifeV > 0)
                        {
                            MonsterFace.LifePercent = monsterData.LifeV / monsterData.MaxLifeV;
                        }
                        MonsterFace.Visibility = true;
                        SetFaceVisiable(1);
                    }
                    else if (xueTiaoType[0] == 2)
                    {
                        OtherFaceType = OtherFaceTypes.BOSS;
                        // The boss face is rebuilt only when it is hidden or showing a different
                        // monster ID. Reselecting the same boss keeps its current segment setup.
                        if (!BossFace.Visibility || BossFace.MonsterID != monsterData.ExtensionID)
                        {
                            BossFace.RoleID = monsterData.RoleID;
                            BossFace.MonsterID = monsterData.ExtensionID;
                            BossFace.VLevel = monsterData.MonsterLevel.ToString();
                            BossFace.VSName = monsterData.RoleName;
                            // A second element above 1 sets that many life segments, otherwise
                            // one. For example, [2, 4] gives four segments for MaxLifeV.
                            if (xueTiaoType.Length == 2 && xueTiaoType[0] == 2 && xueTiaoType[1] > 1)
                            {
                                BossFace.SetLifeInfo(monsterData.MaxLifeV, xueTiaoType[1], monsterData.MonsterLevel);
                            }
                            else
                            {
                                BossFace.SetLifeInfo(monsterData.MaxLifeV, 1, monsterData.MonsterLevel);
                            }
                        }
                        SetFaceVisiable(2);
                        // Life is pushed on every selection, including when the setup above was
                        // skipped.
                        BossFace.UpdateLife(monsterData.LifeV);
                    }
                }
            }
        }
        else if (ObjectFaceType == GSpriteTypes.JunQi)
        {
            JunQiData junQiData = null;
            if (Global.Data.JunQis.ContainsKey(objectFaceID))
            {
                ObjectRoleFace.ObjectFaceType = GSpriteTypes.JunQi;
                Global.Data.JunQis.TryGetValue(objectFaceID, out junQiData);
                SwitchMainUI(true);
                if (ObjectRoleFace.Visibility)
                {
                    ObjectRoleFace.Visibility = false;
                }

                if (null == junQiData)
                    return;

                // JunQi flags reuse the plain monster face. Here LifeV acts as the maximum and
                // CurrentLifeV as the current value.
                OtherFaceType = OtherFaceTypes.Monster;
                MonsterFace.RoleID = junQiData.JunQiID;
                MonsterFace.VLevel = junQiData.JunQiLevel.ToString();
                MonsterFace.VSName = junQiData.QiName;
                if (junQiData.LifeV > 0)
                {
                    MonsterFace.LifePercent = (double)junQiData.CurrentLifeV / (double)junQiData.LifeV;
                }
                MonsterFace.Visibility = true;
                SetFaceVisiable(1);
            }
        }
        else
        {
            // Any other sprite type hides all three faces. ObjectFaceType and objectFaceID still
            // take the new values.
            SetFaceVisiable(-1);
        }
    }

    protected void InitRadarMap()
    {
        // The radar map is added straight to Root at the game-interface z-index. Its item IDs 0 to
        // 5 each open a different window.
        RadarMap = U3DUtils.NEW<GRadarMap>();
        RadarMap.Left = 0;
        RadarMap.Top = 0;
        RadarMap.ZIndex = (int)GSpriteZIndex.GameInterface;
        RadarMap.DPSelectedItem = (sender, e) =>
        {
            if (e.ID == 0)
            {
                ShowEmailWindow(true, string.Empty);
            }
            else if (e.ID == 1)
            {
                ShowAutoPlayWindow(false);
            }
            else if (e.ID == 2)
            {
                //大世界地圖
                ShowWorldNavigationWindow(false);
            }
            else if (e.ID == 3)
            {
                ProcessExceptionEvent();
            }
            else if (e.ID == 4)
            {
                //打開10元獎勵活動的窗口
                string tenAwardInviteActivity = Global.GetSystemParamByName("TenAwardInvite");
                // ID 4 opens the invite window only when the "TenAwardInvite" system parameter is
                // not "-1" and the platform name is "YYB". In every other case it opens the share
                // window.
                if (tenAwardInviteActivity != "-1" && PlatSDKMgr.PlatName == "YYB")
                {
                    ShowInviteWindow(false);
                }
                else
                {
                    ShowShareWindow(false);
                }
            }
            else if (e.ID == 5)
            {
                ShowVideoWindow();
            }
        };
        Root.Children.Add(RadarMap);

        // Published on Global.Data before LoadRadarMap fills in the image and map name.
        Global.Data.GameRadarMap = RadarMap;
        LoadRadarMap();
    }

    /// <summary>
    /// Loads the minimap image from the picture code of the leader's current MapCode, sets the map
    /// name, and resets both scaling values to 0.
    /// </summary>
    protected void LoadRadarMap()
    {
        //雷達的底圖改為新的小地圖
        RadarMap.MiniMap.URL = StringUtil.substitute("WWWPng/MiniMap/{0}.png", ConfigSettings.GetMapPicCodeByCode(Global.Data.roleData.MapCode));
        RadarMap.MapName.text = StringUtil.substitute("{0}",ConfigSettings.GetMapNameByCode(Global.Data.roleData.MapCode, false));

        RadarMap.ScalingX = 0;
        RadarMap.ScalingY = 0;
    }
    
    /// <summary>
    /// Cleans up dingWeiPart's child windows and then only hides dingWeiWindow. It is not removed
    /// from any window list here.
    /// </summary>
    protected void CloseDingWeiWindow()
    {
        if(null != dingWeiWindow)
        {
            dingWeiPart.CleanUpChildWindows();
            dingWeiWindow.Visibility = false;
        }
    }
}
