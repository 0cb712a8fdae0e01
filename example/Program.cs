// The host's part, as Unity plays it: fill the game's data as the login reply would, create the
// play screen, call Start, then run frames with held keys and a click. After each step it prints
// what the screen shows and what reached the game server stand-in.
using System;
using System.Linq;
using AldaRix.Drawing;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.SilverLight;
using GameServer;
using Server.Data;
using UnityEngine;

/// <summary>
/// Drives the play screen by hand: it fills the game's data, starts a PlayZone, then steps it frame
/// by frame with chosen keys and a click, printing what the screen shows after each step. Frame
/// feeds one Update and then empties both input sets, so each step sees only its own keys. Show
/// prints only the requests sent since its previous call.
/// </summary>
public static class Program
{
    /// <summary>
    /// How many of GameConnection.Requests Show has already printed, so that each call prints only
    /// the new ones.
    /// </summary>
    private static int sentShown = 0;

    public static void Main()
    {
        Global.Data.roleData = new RoleData { RoleID = 100001, RoleName = "Leader", Level = 80, ChangeLifeCount = 1, MapCode = 1, PosX = 1000, PosY = 800,
            LifeV = 900, MaxLifeV = 1000, MagicV = 300, MaxMagicV = 500, Experience = 4000, VIPLevel = 3, MainQuickBarKeys = "0,100|0,101" };
        Global.Data.LeadInfo = new LeadInfo { MapCode = 1, TaskTargetPos = new Vector3(12.5f, 0, 9.8f) };
        // Needed experience grows by 100 a level, so the entry for level 80 is 8000.
        Global.Data.LevelUpExperienceList = Enumerable.Range(0, 100).Select(level => (long)level * 100).ToArray();
        Global.Data.OtherRoles[100002] = new RoleData { RoleID = 100002, RoleName = "Neighbour", ZoneID = 7, Level = 75, MapCode = 1, PosX = 1200, PosY = 800, LifeV = 500, MaxLifeV = 800 };

        PlayZone zone = new GameObject("PlayZone").AddComponent<PlayZone>();
        zone.Start();
        Show(zone, "Start");

        Frame(zone, 2, KeyCode.F4);
        Show(zone, "F4 held");
        Frame(zone, 3, KeyCode.F6);
        Show(zone, "F6 held");
        Frame(zone, 4, KeyCode.F10);
        Show(zone, "F10 held");

        Point offset = zone.scene.GetMapPoint();
        RoleData other = Global.Data.OtherRoles[100002];
        // HitTest subtracts this same offset from the mouse position, so the click lands on the
        // neighbour's map point (1200, 800).
        Input.mousePosition = new Vector3(other.PosX + offset.X, other.PosY + offset.Y, 0);
        Input.KeysUp.Add(KeyCode.Mouse0);
        Frame(zone, 5, KeyCode.None);
        Show(zone, "click on Neighbour");

        Input.KeysUp.Add(KeyCode.Escape);
        Frame(zone, 6, KeyCode.None);
        Show(zone, "Esc");
    }

    private static void Frame(PlayZone zone, float time, KeyCode held)
    {
        // GetTimer turns this into milliseconds, so frame 5 reads 5000 and successive frames are
        // 1000 ms apart, beyond the 350 ms double-click window.
        Time.fixedTime = time;
        Input.HeldKeys.Add(held);
        zone.Update();
        // Cleared after the update so that a key acts in this one frame only.
        Input.HeldKeys.Clear();
        Input.KeysUp.Clear();
    }

    private static void Show(PlayZone zone, string step)
    {
        Console.WriteLine("== " + step);
        // Visible child windows are gathered from both the root and the container.
        Console.WriteLine("windows: " + string.Join(", ", zone.Root.Children.Concat(zone.Container.Children).OfType<GChildWindow>().Where(w => w.Visibility).Select(w => w.Title)));
        Console.WriteLine("hints: " + string.Join(" | ", zone.GameHintPart.Hints));
        Console.WriteLine("experience: " + zone.LeaderExperience.ExpValue + ", life " + zone.LeaderRoleFace.LifeText + ", level " + zone.LeaderRoleFace.VLevel);
        Console.WriteLine("target: " + (zone.ObjectRoleFace.Visibility ? zone.ObjectRoleFace.VSName + " " + zone.ObjectRoleFace.VLevel : "none"));
        Console.WriteLine("other roles: " + Global.Data.OtherRoles.Count);
        foreach (GameRequest request in GameConnection.Requests.Skip(sentShown))
        {
            Console.WriteLine("sent " + request.CmdID + ": " + string.Join(":", request.Fields));
        }
        sentShown = GameConnection.Requests.Count;
    }
}
