/*
 * Opens, drives and closes PlayZone's windows as a player would. It calls Show methods, clicks
 * buttons through MouseLeftButtonUp, and queues Escape or Mouse0 in Input.KeysUp before a frame.
 * Play.Window finds a window by title among both Root and Container children, so a null result
 * means the window is gone from both. Requests a window sends are read back from
 * GameConnection.Requests, which Play.Start clears before each test.
 */
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.SilverLight;
using AldaRix.GameFramework.Logic;
using GameServer;
using Server.Data;
using Server.Protocol;
using UnityEngine;
using Xunit;

public class WindowTests
{
    [Fact]
    public void DaojishiChoiceZeroEntersAndCloses()
    {
        PlayZone zone = Play.Start();

        zone.ShowDaojishi("进入", "稍后", "t0", "t1");
        KuafuDaojishiPart part = zone._KuafuDaojishiPart;
        Assert.Same(zone.KuafuDaojishiWindow, Play.Window(zone, "kuafudaojishi"));
        Assert.Same(zone.Container, zone.KuafuDaojishiWindow.Parent);
        // With four texts the OK, cancel and two static labels are filled in that order.
        Assert.Equal(new[] { "进入", "稍后", "t0", "t1" }, new[] { part._OKBtn.text, part._CancelBtn.text, part.StaticText0.text, part.StaticText1.text });
        part._OKBtn.MouseLeftButtonUp(null, null);

        GameRequest request = Assert.Single(GameConnection.Requests);
        Assert.Equal((int)ClientNetEvent.CMD_SPR_ENTER_HUANYING, request.CmdID);
        // OK sends choice 0 as the second field, and cancel sends 1, as the next test shows.
        Assert.Equal(new[] { "1", "0" }, request.Fields);
        Assert.Null(Play.Window(zone, "kuafudaojishi"));
        Assert.Null(zone.KuafuDaojishiWindow);
    }

    [Fact]
    public void DaojishiTextsHandlersAndRebuild()
    {
        PlayZone zone = Play.Start();

        // With only three texts the OK text is expected to stay null.
        zone.ShowDaojishi("a", "b", "c");
        GChildWindow first = zone.KuafuDaojishiWindow;
        Assert.Null(zone._KuafuDaojishiPart._OKBtn.text);
        // Cancel sends its request but leaves the window open.
        zone._KuafuDaojishiPart._CancelBtn.MouseLeftButtonUp(null, null);
        Assert.Equal(new[] { "1", "1" }, Assert.Single(GameConnection.Requests).Fields);
        Assert.Same(first, Play.Window(zone, "kuafudaojishi"));

        List<int> chosen = new List<int>();
        // A handler replaces the request: the OK click reports ID 0 to it and adds nothing to
        // GameConnection.Requests.
        zone.ShowDaojishi(dpSelectItemEventHandler: (s, e) => chosen.Add(e.ID));
        // Showing again detaches the old window and leaves one window in Container.
        Assert.Null(first.Parent);
        Assert.Same(zone.KuafuDaojishiWindow, Assert.Single(zone.Container.Children));
        zone._KuafuDaojishiPart._OKBtn.MouseLeftButtonUp(null, null);
        Assert.Equal(new[] { 0 }, chosen);
        Assert.Single(GameConnection.Requests);
        Assert.NotNull(Play.Window(zone, "kuafudaojishi"));

        zone.CloseDaojishiWindow();
        Assert.Empty(zone.Container.Children);
    }

    [Fact]
    public void KuafuLianshaOpensOneRaisedAndCloses()
    {
        PlayZone zone = Play.Start();

        zone.ShowKuafuLianshaWindow();
        // The second call adds no second window.
        zone.ShowKuafuLianshaWindow();
        GChildWindow window = Play.Window(zone, "kuafuliansha");
        Assert.Same(window, Assert.Single(zone.Container.Children));
        Assert.Same(zone._KuafuLianshaPart, Assert.Single(window.Body.Children));
        // The part sits 170 up in the window body.
        Assert.Equal(170f, zone._KuafuLianshaPart.transform.localPosition.y);

        zone.CloseKuafuLianshaWindow();
        Assert.Empty(zone.Container.Children);
    }

    [Fact]
    public void TerritoryIconOpensItsWindowAndButtons()
    {
        PlayZone zone = Play.Start();

        // Clicking the build icon opens the 领地 window, with the BuildMainPart from the non-public
        // buildMain field placed under its body.
        zone.GameMenuIconBoxContainer.BuildIcon.MouseLeftButtonUp(null, null);
        GChildWindow window = Play.Window(zone, "领地");
        BuildMainPart part = Play.Field<BuildMainPart>(zone, "buildMain");
        Assert.Same(window.Body.transform, part.transform.parent);
        part._LevelAwardBtn.MouseLeftButtonUp(null, null);
        Assert.Same(window.Body.transform, part.LevelAwardWindow.transform.parent);
        List<int> states = new List<int> { 1, 0 };
        // The list is expected to be kept by reference.
        zone.UpdataLevAwardState(states);
        Assert.Same(states, part.AwardState);

        part._CloseBtn.MouseLeftButtonUp(null, null);
        Assert.Null(Play.Window(zone, "领地"));
        // After the window closes, an update no longer reaches the part.
        zone.UpdataLevAwardState(new List<int> { 1, 1 });
        Assert.Same(states, part.AwardState);
    }

    [Fact]
    public void TreasureIconOpensItsWindowAndItsHandlerCloses()
    {
        PlayZone zone = Play.Start();

        zone.GameMenuIconBoxContainer.CangBaoIcon.MouseLeftButtonUp(null, null);
        GChildWindow window = Play.Window(zone, "藏宝秘境");
        CangBaoMiJingPart part = Play.Field<CangBaoMiJingPart>(zone, "CangBaoMiJing");
        Assert.Same(window.Body.transform, part.transform.parent);

        // Closehandler alone both removes the window and hides it.
        part.Closehandler(part, null);
        Assert.Null(Play.Window(zone, "藏宝秘境"));
        Assert.False(window.Visibility);
    }

    [Fact]
    public void PreWizardExecClosesTheWindowsItNames()
    {
        PlayZone zone = Play.Start();
        // PreWizardExec is expected to close all these except emailWindow, along with the two
        // message boxes added below.
        string[] named = { "npcDialogWindow", "npcDoingTaskWindow", "npcSaleWindow", "portableBagWindow", "otherStallWindow", "stallLogWindow",
            "wuPinShangJiaWindow", "stallOutLineSetWindow", "gamePayerRoleWindow", "systemSettingWindow", "emailWindow" };
        foreach (string title in named)
        {
            zone.ShowPlainWindow(title);
        }
        foreach (string name in new[] { "messageBoxWindow", "MessageBoxExWindow" })
        {
            // These go straight into Root and are named by Name, not Title, so Play.Window could
            // not find them.
            zone.Root.Children.Add(U3DUtils.NEW<GChildWindow>());
            zone.Root.Children.Last().Name = name;
        }

        ((ISystemHelpPart)zone).PreWizardExec();

        Assert.Equal(new[] { "emailWindow" }, zone.PlainWindows.Keys);
        Assert.Equal(new[] { "emailWindow" }, zone.Root.Children.OfType<GChildWindow>().Select(w => w.Title));
    }

    [Fact]
    public void EscClosesNpcDialogsFirstThenTheTopWindow()
    {
        PlayZone zone = Play.Start();
        // npcDialogWindow is opened first, yet Escape closes it before the newer emailWindow.
        zone.ShowPlainWindow("npcDialogWindow");
        zone.ShowPlainWindow("emailWindow");

        // Frame clears KeysUp after each frame, so each Escape is queued just before its frame.
        Input.KeysUp.Add(KeyCode.Escape);
        Play.Frame(zone, 11);
        Assert.Equal(new[] { "emailWindow" }, zone.PlainWindows.Keys);
        Input.KeysUp.Add(KeyCode.Escape);
        Play.Frame(zone, 12);
        Assert.Empty(zone.PlainWindows);
    }

    [Fact]
    public void EscClosesTheHighestVisibleZIndex()
    {
        PlayZone zone = Play.Start();
        zone.ShowPlainWindow("emailWindow");
        zone.ShowPlainWindow("videoWindow");
        zone.ShowPlainWindow("shareWindow");
        GChildWindow share = zone.PlainWindows["shareWindow"];
        // emailWindow is raised above shareWindow, which is then hidden. The first Escape closes
        // emailWindow as the highest visible window, and the second skips the hidden shareWindow
        // to close videoWindow.
        Canvas.SetZIndex(zone.PlainWindows["emailWindow"], share.ZIndex + 1);
        share.Visibility = false;

        Input.KeysUp.Add(KeyCode.Escape);
        Play.Frame(zone, 11);
        Assert.Equal(new[] { "videoWindow", "shareWindow" }, zone.PlainWindows.Keys);
        Input.KeysUp.Add(KeyCode.Escape);
        Play.Frame(zone, 12);
        Assert.Equal(new[] { "shareWindow" }, zone.PlainWindows.Keys);
    }

    [Fact]
    public void PointerOverAWindowSetsTheHandAndKeepsTheClick()
    {
        PlayZone zone = Play.Start();
        zone.ShowPlainWindow("emailWindow");
        // The pointer at 500,300 is expected to lie over the email window.
        Input.mousePosition = new Vector3(500, 300, 0);

        Input.KeysUp.Add(KeyCode.Mouse0);
        // A click over a window sets the hand cursor and starts no storyboard, so it does not
        // reach the map.
        Play.Frame(zone, 11);
        Assert.Equal((int)GameCursorImages.BtnHandCursor, Global.Data.GameCursorImageID);
        Assert.Empty(Global.Data.Storyboards);

        Global.Data.GameCursorImageID = (int)GameCursorImages.GImageCursor;
        // Without a click the cursor is left as set.
        Play.Frame(zone, 12);
        Assert.Equal((int)GameCursorImages.GImageCursor, Global.Data.GameCursorImageID);

        Global.Data.GameCursorImageID = 0;
        zone.PlainWindows["emailWindow"].Visibility = false;
        Input.KeysUp.Add(KeyCode.Mouse0);
        // With the window hidden the click passes through: the cursor stays 0 and one storyboard
        // starts.
        Play.Frame(zone, 13);
        Assert.Equal(0, Global.Data.GameCursorImageID);
        Assert.Single(Global.Data.Storyboards);

        // This window covers 400–600 by 200–400, which holds the pointer. Once it is added to the
        // non-public NoBorderWindowList, it sets the hand even while hidden and with no click.
        NoBorderWindow noBorder = zone.AddNew<NoBorderWindow>();
        noBorder.Width = 200;
        noBorder.Height = 200;
        noBorder.Left = 400;
        noBorder.Top = 200;
        noBorder.Visibility = false;
        Play.Field<List<NoBorderWindow>>(zone, "NoBorderWindowList").Add(noBorder);
        Play.Frame(zone, 14);
        Assert.Equal((int)GameCursorImages.BtnHandCursor, Global.Data.GameCursorImageID);
    }

    [Fact]
    public void RadarShowsTheMapAndItsButtonsOpenWindows()
    {
        PlayZone zone = Play.Start(data => data.roleData.MapCode = 2);

        Assert.Equal("WWWPng/MiniMap/20.png", zone.RadarMap.MiniMap.URL);
        Assert.Equal("幻影寺院", zone.RadarMap.MapName.text);
        foreach (GButton button in zone.RadarMap.Buttons)
        {
            button.MouseLeftButtonUp(null, null);
        }
        // The six radar buttons open these windows in button order.
        Assert.Equal(new[] { "emailWindow", "autoPlayWindow", "worldNavigationWindow", "exceptionWindow", "shareWindow", "videoWindow" }, zone.PlainWindows.Keys);
    }

    [Fact]
    public void RadarInviteNeedsTheParameterAndYYB()
    {
        PlayZone zone = Play.Start();
        PlatSDKMgr.PlatName = "YYB";
        // With the parameter at -1, button 4 opens only the share window. The finally puts 1 back
        // because ConfigSettings.SystemParams is static and Play.Start does not reset it.
        ConfigSettings.SystemParams["TenAwardInvite"] = "-1";
        try
        {
            zone.RadarMap.Buttons[4].MouseLeftButtonUp(null, null);
        }
        finally
        {
            ConfigSettings.SystemParams["TenAwardInvite"] = "1";
        }
        Assert.Equal(new[] { "shareWindow" }, zone.PlainWindows.Keys);

        // With the parameter at 1 and the platform YYB, the same button also opens inviteWindow.
        zone.RadarMap.Buttons[4].MouseLeftButtonUp(null, null);
        Assert.Equal(new[] { "shareWindow", "inviteWindow" }, zone.PlainWindows.Keys);
    }
}
