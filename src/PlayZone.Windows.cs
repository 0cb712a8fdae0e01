/*
 * Keeps plain child windows in a registry keyed by title. ShowPlainWindow builds a window and adds
 * it under Root only when its title is absent, and ClosePlainWindow closes it and drops the entry.
 * The named Show, Open, Close and IsShow methods each pass one fixed title to these two or look it
 * up, so a title is both the window's label and its key. A window's DPSelectedItem callback closes
 * it by title, so a later Show for that title builds a new window rather than reopening the closed
 * one.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.SilverLight;
using AldaRix.GameFramework.Logic;

/// <summary>
/// The windows that the play screen only opens, closes or asks about, in their plainest form:
/// a child window under its title, added to Root.
/// </summary>
public partial class PlayZone : BasePlayZone, ISystemHelpPart
{
    /// <summary>
    /// The open plain windows, by title.
    /// </summary>
    public Dictionary<string, GChildWindow> PlainWindows = new Dictionary<string, GChildWindow>();

    /// <summary>
    /// Opens the window of that title, unless it is open; closing itself closes it for good.
    /// </summary>
    public void ShowPlainWindow(string title)
    {
        // A title already in the registry makes this a no-op, so each title has at most one window
        // and repeated calls don't stack copies.
        if (!PlainWindows.ContainsKey(title))
        {
            GChildWindow window = U3DUtils.NEW<GChildWindow>();
            InitChildWindow(window, title);
            // The callback captures the title, not the window, so it closes whatever the registry
            // holds under that title and does nothing if that title was already closed another
            // way.
            window.DPSelectedItem = (s, e) => ClosePlainWindow(title);
            Root.Children.Add(window);
            // Registering after the add keeps the registry to windows already placed under Root.
            PlainWindows[title] = window;
        }
    }

    private void ClosePlainWindow(string title)
    {
        GChildWindow window = null;
        // An unknown or already closed title finds no entry, so every Close method here may be
        // called when its window isn't open.
        if (PlainWindows.TryGetValue(title, out window))
        {
            CloseChildWindow(window);
            // Removing the entry is what lets the next Show for this title open a window again;
            // while the key stays, ShowPlainWindow does nothing.
            PlainWindows.Remove(title);
        }
    }

    public void ShowEmailWindow(bool showReceived, string toRoleName)
    {
        ShowPlainWindow("emailWindow");
    }

    public void ShowAutoPlayWindow(bool fromMenu)
    {
        ShowPlainWindow("autoPlayWindow");
    }

    public void ShowWorldNavigationWindow(bool fromMenu)
    {
        ShowPlainWindow("worldNavigationWindow");
    }

    public void CloseWorldNavigationWindow()
    {
        ClosePlainWindow("worldNavigationWindow");
    }

    public void ShowInviteWindow(bool fromMenu)
    {
        ShowPlainWindow("inviteWindow");
    }

    public void ShowShareWindow(bool fromMenu)
    {
        ShowPlainWindow("shareWindow");
    }

    public void ShowVideoWindow()
    {
        ShowPlainWindow("videoWindow");
    }

    /// <summary>
    /// Opens the window that reports a problem with the game.
    /// </summary>
    public void ProcessExceptionEvent()
    {
        ShowPlainWindow("exceptionWindow");
    }

    public void OpenRoleLowLifeWindow()
    {
        ShowPlainWindow("roleLowLifeWindow");
    }

    public void CloseRoleLowLifeWindow()
    {
        ClosePlainWindow("roleLowLifeWindow");
    }

    public bool IsShowNPCDialogWindow()
    {
        // True only between a ShowPlainWindow call with this title and its close; the registry is
        // checked, not Root's children.
        return PlainWindows.ContainsKey("npcDialogWindow");
    }

    public void CloseNPCDialogWindow()
    {
        ClosePlainWindow("npcDialogWindow");
    }

    public bool IsShowNPCLuaDialogWindow()
    {
        return PlainWindows.ContainsKey("npcLuaDialogWindow");
    }

    public void CloseNPCLuaDialogWindow()
    {
        ClosePlainWindow("npcLuaDialogWindow");
    }

    public bool IsShowNPCNewTaskWindow()
    {
        return PlainWindows.ContainsKey("npcNewTaskWindow");
    }

    public void CloseNPCNewTaskWindow()
    {
        ClosePlainWindow("npcNewTaskWindow");
    }

    public bool IsShowNPCDoingTaskWindow()
    {
        return PlainWindows.ContainsKey("npcDoingTaskWindow");
    }

    public void CloseNPCDoingTaskWindow()
    {
        ClosePlainWindow("npcDoingTaskWindow");
    }

    public void CloseNPCSaleWindow()
    {
        ClosePlainWindow("npcSaleWindow");
    }

    public void ClosePortableBagWindow()
    {
        ClosePlainWindow("portableBagWindow");
    }

    public void CloseOtherStall()
    {
        ClosePlainWindow("otherStallWindow");
    }

    public void CloseStallLog()
    {
        ClosePlainWindow("stallLogWindow");
    }

    public void CloseWuPinShangJiaWindow()
    {
        ClosePlainWindow("wuPinShangJiaWindow");
    }

    public void CloseStallOutLineSet()
    {
        ClosePlainWindow("stallOutLineSetWindow");
    }

    public void CloseGamePayerRoleWindow()
    {
        ClosePlainWindow("gamePayerRoleWindow");
    }

    public void CloseSystemSetting()
    {
        ClosePlainWindow("systemSettingWindow");
    }
}
