using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.SilverLight;
using AldaRix.GameFramework.Game.Robot;
using AldaRix.GameFramework.Logic;
using GameServer;
using Server.Data;
using Server.Protocol;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays Unity's part for the tests: fresh static state, then the play screen built as Unity builds it.
/// </summary>
public static class Play
{
    public static PlayZone Start(System.Action<GData> fill = null)
    {
        if (null != PlayZone.GlobalPlayZone)
        {
            UnityEngine.Object.Destroy(PlayZone.GlobalPlayZone.gameObject);
        }
        Global.Data = new GData();
        Global.WatchSprite = null;
        Global.ViewSprite = null;
        TestGUIData.AddAttribCount = 0;
        TestGUIData.RealAttrib = new long[3];
        GameConnection.Requests.Clear();
        Super.NetWaiting = false;
        PlatSDKMgr.PlatName = string.Empty;
        Input.HeldKeys.Clear();
        Input.KeysUp.Clear();
        Time.fixedTime = 10;
        Global.Data.roleData = new RoleData { RoleID = 1, RoleName = "Me", Level = 50, MapCode = 1, PosX = 1000, PosY = 800, LifeV = 500, MaxLifeV = 1000, MainQuickBarKeys = "0,100|1,6000" };
        if (null != fill)
        {
            fill(Global.Data);
        }
        PlayZone zone = new GameObject("PlayZone").AddComponent<PlayZone>();
        zone.Start();
        return zone;
    }

    /// <summary>
    /// One frame at the given time with the keys held.
    /// </summary>
    public static void Frame(PlayZone zone, float time, params KeyCode[] held)
    {
        Time.fixedTime = time;
        Input.HeldKeys.UnionWith(held);
        zone.Update();
        Input.HeldKeys.Clear();
        Input.KeysUp.Clear();
    }

    /// <summary>
    /// A frame with a left click at the map point.
    /// </summary>
    public static void Click(PlayZone zone, float time, int x, int y)
    {
        AldaRix.Drawing.Point offset = zone.scene.GetMapPoint();
        Input.mousePosition = new Vector3(x + offset.X, y + offset.Y, 0);
        Input.KeysUp.Add(KeyCode.Mouse0);
        Frame(zone, time);
    }

    /// <summary>
    /// The chat texts that reached the server, in order.
    /// </summary>
    public static List<string> Chats()
    {
        return GameConnection.Requests.Where(r => r.CmdID == (int)ClientNetEvent.CMD_SPR_CHAT).Select(r => r.Fields[5]).ToList();
    }

    public static GChildWindow Window(Canvas root, string title)
    {
        return root.Children.Concat(((PlayZone)root).Container.Children).OfType<GChildWindow>().FirstOrDefault(w => w.Title == title);
    }

    public static T Field<T>(object obj, string name)
    {
        return (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj);
    }
}
