/*
 * Drives the play screen through Play.Start and Play.Frame and checks what reaches the server as
 * chat commands, along with the hints, clones and windows that follow. Each test seeds Global.Data
 * through the fill callback before the zone starts, then sets the clock for each frame. Presses
 * half a second apart show which keys share a cooldown. The expected chat lists give the exact
 * command texts, in order, that Play.Chats reads from GameConnection.Requests.
 */
using System.Collections.Generic;
using System.Linq;
using AldaRix.Drawing;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.SilverLight;
using AldaRix.GameEngine.Sprite;
using AldaRix.GameFramework.Game.Robot;
using ClientCommon;
using Server.Data;
using UnityEngine;
using Xunit;

public class ServerRequestTests
{
    [Fact]
    public void F4HeldSendsMoveToTheLeadTarget()
    {
        PlayZone zone = Play.Start(data =>
        {
            data.LeadInfo.MapCode = 1;
            // Expected on the server as 1200 and 900, not 1270 and 930, so the fractional parts
            // are dropped before scaling by 100.
            data.LeadInfo.TaskTargetPos = new Vector3(12.7f, 0, 9.3f);
        });
        // Closed first, so the last assertion shows that an F4 press with a lead target does not
        // reopen the world navigation window.
        zone.ShowWorldNavigationWindow(false);

        Play.Frame(zone, 12, KeyCode.F4);

        Assert.Equal(new[] { "-moveto 1 1200 900" }, Play.Chats());
        // Each F4 press that acts also posts a hint naming the role's current map.
        Assert.Equal("MapCode = 1", zone.GameHintPart.Hints[0]);
        Assert.False(zone.PlainWindows.ContainsKey("worldNavigationWindow"));
    }

    [Fact]
    public void F4TriesTheRoadEndThenTheTaskBoxAndSkipsTheNewPlayerSceneAndDungeons()
    {
        PlayZone zone = Play.Start(data =>
        {
            // Only the last road item is expected to be used: its map 2 and point 300,400 form the
            // first move.
            data.AutoRoadItemsList.Add(new AutoRoadItem { MapID = 1, ToPos = new Point(100, 200) });
            data.AutoRoadItemsList.Add(new AutoRoadItem { MapID = 2, ToPos = new Point(300, 400) });
            data.LeadInfo.MapCode = 1;
            data.LeadInfo.TaskTargetPos = new Vector3(5, 0, 6);
        });
        zone.GameTaskBoxMini.TaskID = 5;
        zone.GameTaskBoxMini.MapCode = 1;
        zone.GameTaskBoxMini.ToPosX = 700;
        zone.GameTaskBoxMini.ToPosY = 600;

        Play.Frame(zone, 12, KeyCode.F4);
        // Six presses give only three moves and five hints, and this press, half a second after
        // the first on the same map, is the one expected to do nothing.
        Play.Frame(zone, 12.5f, KeyCode.F4);
        // With the road list empty, the task box's map 1 and point 700,600 become the next target.
        Global.Data.AutoRoadItemsList.Clear();
        Play.Frame(zone, 13, KeyCode.F4);
        // Map 6090 only gets a hint, with no move.
        Global.Data.roleData.MapCode = 6090;
        Play.Frame(zone, 14, KeyCode.F4);
        Global.Data.roleData.MapCode = 3;
        // The presses on maps 3 and 4 add one move between them, built from the lead target's 5
        // and 6 as 500 and 600. The navigation window closed here is open again by the end.
        zone.ShowWorldNavigationWindow(false);
        Play.Frame(zone, 15, KeyCode.F4);
        Global.Data.roleData.MapCode = 4;
        Play.Frame(zone, 16, KeyCode.F4);

        Assert.Equal(new[] { "-moveto 2 300 400", "-moveto 1 700 600", "-moveto 1 500 600" }, Play.Chats());
        Assert.Equal(new[] { "MapCode = 1", "MapCode = 1", "MapCode = 6090", "MapCode = 3", "MapCode = 4" }, zone.GameHintPart.Hints);
        Assert.True(zone.PlainWindows.ContainsKey("worldNavigationWindow"));
    }

    [Fact]
    public void F5GrowsFromTheFirstBaselineAndF7ResetsOnASlotSharedWithF6()
    {
        // Indexes 0, 2 and 4 of this array are the three values later expected in
        // TestGUIData.RealAttrib.
        PlayZone zone = Play.Start(data => data.roleData.ExtProps[(int)ExtComponentCategory.PlayerProp] = new double[] { 100, 0, 200, 0, 300 });

        // F7 before any F5 adds no chat, since all 27 expected chats come from F5 as nine groups
        // of three.
        Play.Frame(zone, 11, KeyCode.F7);
        Play.Frame(zone, 12, KeyCode.F5);
        // Zeroing the source after the first F5 shows the baseline is taken once: RealAttrib still
        // ends as 100,200,300.
        Global.Data.roleData.ExtProps[(int)ExtComponentCategory.PlayerProp] = new double[5];
        for (int t = 13; t <= 20; t++)
        {
            // The half-second presses fall inside the cooldown, so these 16 presses add eight
            // groups, one per whole second.
            Play.Frame(zone, t - 0.5f, KeyCode.F5);
            Play.Frame(zone, t, KeyCode.F5);
        }

        List<string> chats = Play.Chats();
        // Attack grows fourfold per press. It starts at 80000 and reaches 80000×4^4 = 20480000 in
        // the fifth group. 80000×4^8 = 5242880000 exceeds int.MaxValue, so the ninth group is
        // clamped to 2147483647. Defense passes 500000 after 40000×4×4 and is held there.
        Assert.Equal(27, chats.Count);
        Assert.Equal(new[] { "-addattack Me 80000", "-adddefense Me 40000", "-testdata 0 4 500000" }, chats.Take(3));
        Assert.Equal(new[] { "-addattack Me 20480000", "-adddefense Me 500000", "-testdata 0 4 500000" }, chats.Skip(12).Take(3));
        Assert.Equal(new[] { "-addattack Me 2147483647", "-adddefense Me 500000", "-testdata 0 4 500000" }, chats.Skip(24));
        Assert.Equal(new long[] { 100, 200, 300 }, TestGUIData.RealAttrib);

        // F6 and F7 share one cooldown. The F7 at 21.5 and the F6 at 22.5 each follow the other
        // key by half a second and send nothing, so only F6's five commands and one F7 reset group
        // arrive.
        Play.Frame(zone, 21, KeyCode.F6);
        Play.Frame(zone, 21.5f, KeyCode.F7);
        Play.Frame(zone, 22, KeyCode.F7);
        Play.Frame(zone, 22.5f, KeyCode.F6);

        Assert.Equal(new[]
        {
            "-addyl Me 99999999", "-adddj Me 99999999", "-addmoney Me 99999999", "-addgold Me 99999999", "-modifyparams Me 1 99999999",
            "-addattack Me 0", "-adddefense Me 0", "-testdata 0 4 0"
        }, Play.Chats().Skip(27));
        // The reset also zeroes the stored baseline.
        Assert.Equal(new long[3], TestGUIData.RealAttrib);
    }

    [Fact]
    public void F8AddsFourItemsAndF9LaysOutEveryIconThenRestoresThem()
    {
        PlayZone zone = Play.Start();
        MenuIconBoxContainer box = zone.GameMenuIconBoxContainer;
        // F9 is expected to put the treasure icon back at 64 and show it, while the build icon
        // hidden here stays hidden.
        box.BuildIcon.Visibility = false;
        box.CangBaoIcon.Left = 0;

        Play.Frame(zone, 12, KeyCode.F8);
        // The repeat half a second later sends nothing, so the four items are requested once.
        Play.Frame(zone, 12.5f, KeyCode.F8);
        Play.Frame(zone, 13, KeyCode.F9);

        Assert.Equal(new[] { 6000, 6003, 6009, 6050 }.Select(id => "-addid Me " + id + " 80 0 0 0 0 0 0 0"), Play.Chats());
        Assert.Equal(64, box.CangBaoIcon.Left);
        Assert.False(box.BuildIcon.Visibility);
        Assert.True(box.CangBaoIcon.Visibility);
    }

    [Fact]
    public void F10ClonesTheRoleNearIt()
    {
        PlayZone zone = Play.Start();

        Play.Frame(zone, 12, KeyCode.F10);
        // The second press falls inside the cooldown, so exactly one clone appears.
        Play.Frame(zone, 12.5f, KeyCode.F10);

        RoleData clone = Assert.Single(Global.Data.OtherRoles).Value;
        Assert.Equal(12000, clone.RoleID);
        Assert.Equal("Me", clone.RoleName);
        // The clone lands within 600 of the role's x of 1000 and within 350 of its y of 800, as
        // the ranges 400–1599 and 450–1149 show.
        Assert.InRange(clone.PosX, 400, 1599);
        Assert.InRange(clone.PosY, 450, 1149);
        GSprite sprite = zone.scene.FindSprite("Role_12000");
        Assert.Equal(new double[] { clone.PosX, clone.PosY }, new[] { sprite.cx, sprite.cy });
    }

    [Fact]
    public void F11ClonesEachConfigRoleWithOnlyItsGearOnTheSkewedGrid()
    {
        PlayZone zone = Play.Start(data =>
        {
            // The role's own item 9 and wing 5 are not expected on the clones, which carry only
            // their configured gear and wings 3 and 0.
            data.roleData.GoodsDataList.Add(new GoodsData { GoodsID = 9, Using = 1 });
            data.roleData.MyWingData.WingID = 5;
        });

        Play.Frame(zone, 12, KeyCode.F11);

        List<RoleData> clones = Global.Data.OtherRoles.Values.ToList();
        Assert.Equal(2, clones.Count);
        Assert.Equal(new[] { "职业0    编号:1", "职业1    编号:2" }, clones.Select(c => c.RoleName));
        Assert.Equal(new[] { 3, 0 }, clones.Select(c => c.MyWingData.WingID));
        GSprite first = zone.scene.FindSprite("Role_" + clones[0].RoleID);
        GSprite second = zone.scene.FindSprite("Role_" + clones[1].RoleID);
        Assert.Equal(new[] { 2001, 3001, 1001 }, first.BodyGoods);
        Assert.Equal(new[] { 2002, 1002 }, second.BodyGoods);
        // The second clone sits 120 right and 120 down from the first: -60,740 against -180,620.
        Assert.Equal(new double[] { 0, -180, 620, 1, -60, 740 }, new[] { first.Occupation, first.cx, first.cy, second.Occupation, second.cx, second.cy });
    }

    [Fact]
    public void F12Clones13PerOccupationEachWearingTheNthItemOfEachCategory()
    {
        PlayZone zone = Play.Start();
        // Seeding Unity's random generator fixes the sequence the expected gear and layout depend
        // on.
        UnityEngine.Random.InitState(12);

        Play.Frame(zone, 12, KeyCode.F12);

        List<RoleData> clones = Global.Data.OtherRoles.Values.ToList();
        // 39 is 13 clones for each of three occupations, named in order from ZS_1 through FS_1 to
        // GS_13.
        Assert.Equal(39, clones.Count);
        List<GSprite> sprites = clones.Select(c => zone.scene.FindSprite("Role_" + c.RoleID)).ToList();
        Assert.All(sprites, s => Assert.NotNull(s));
        Assert.Equal(new[] { 1001, 2001, 3001, 4001, 5001 }, sprites[0].BodyGoods);
        Assert.Equal(new[] { 1004, 2002, 3002 }, sprites[1].BodyGoods);
        Assert.Empty(sprites[2].BodyGoods);
        Assert.Equal(new[] { 1002, 2001, 3001, 5001 }, sprites[13].BodyGoods);
        Assert.Equal(new[] { 1003, 2001, 3001, 4002, 5001 }, sprites[26].BodyGoods);
        Assert.Equal(new[] { "ZS_1", "FS_1", "GS_13" }, new[] { clones[0].RoleName, clones[13].RoleName, clones[38].RoleName });
        Assert.Equal(new double[] { 660, 300, 2, 1340, 1500, 12 }, new double[] { sprites[0].cx, sprites[0].cy, sprites[38].Occupation, sprites[38].cx, sprites[38].cy, clones[38].MyWingData.WingID });
    }

    [Fact]
    public void ErrcodeHintsEachListedCode()
    {
        PlayZone zone = Play.Start();

        // Codes 1 to 14 each give one hint, and code 9 and the unknown 999 give empty ones, so 15
        // hints arrive in call order.
        for (int id = 1; id <= (int)BuildRetType.mybuildRetType_roleDataError; id++)
        {
            zone.Errcode(id);
        }
        zone.Errcode(999);

        Assert.Equal(new[]
        {
            "总等级奖励已经领过了", "总等级不够", "收费建造队列达到上限", "未找到已完成任务", "建造队列不足", "建造中", "配置错误", "传来的参数错误",
            "", "数据库出错", "功能未开放", "找不到对应的建筑物", "找不到对应的建造任务", "背包空间不够", ""
        }, zone.GameHintPart.Hints);
        // One of the codes also opens the guide window, set to NeedZuanshi.
        BaodianGuidePart guide = (BaodianGuidePart)Play.Window(zone, "baodianGuideWindow").Body.Children[0];
        Assert.Equal(BaodianGuidePart.GuideType.NeedZuanshi, guide.Type);
    }

    [Fact]
    public void OnPreChangeMapBlocksBelowTheMapsLevel()
    {
        PlayZone zone = Play.Start(data => data.roleData.ChangeLifeCount = 1);

        // On map 1 GameFubenBoxMini is not created, unlike map 2 in the next test.
        Assert.Null(zone.GameFubenBoxMini);
        // OnPreChangeMap returns true when it blocks. Level 59 with ChangeLifeCount 1 is below map
        // 2's requirement and 60 meets it, while at ChangeLifeCount 2 even level 1 passes.
        Global.Data.roleData.Level = 59;
        Assert.True(PlayZone.OnPreChangeMap(2));
        // With no map argument the check passes.
        Assert.False(PlayZone.OnPreChangeMap());
        Global.Data.roleData.Level = 60;
        Assert.False(PlayZone.OnPreChangeMap(2));
        Global.Data.roleData.ChangeLifeCount = 2;
        Global.Data.roleData.Level = 1;
        Assert.False(PlayZone.OnPreChangeMap(2));
        // Only the blocked call posts a hint.
        Assert.Equal(new[] { "等级不足，无法传送！" }, zone.GameHintPart.Hints);
    }

    [Fact]
    public void OnPreChangeMapOnAnEventMapBlocksUnlessPickMap()
    {
        PlayZone zone = Play.Start(data => data.roleData.MapCode = 2);

        // Set so the test can see the blocked change clear it.
        Super.NetWaiting = true;
        // PICK_MAP lets the change through without showing the message.
        Assert.False(PlayZone.OnPreChangeMap(-1, (int)GWorld.GameUIManager.EventType.PICK_MAP));
        Assert.False(zone.GameFubenBoxMini.MessageText.Visibility);
        Assert.True(PlayZone.OnPreChangeMap());
        Assert.True(zone.GameFubenBoxMini.MessageText.Visibility);
        Assert.False(Super.NetWaiting);
    }
}
