/*
 * Exercises the game scene through one shared setup that places the leader, another role (7) and a
 * monster (9) at known map points, then drives it with timed clicks, hurt reports and notify
 * calls. Each click passes a time in seconds, so the gap between two clicks decides whether the
 * scene selects, locks, walks or counts repeated clicking. Sprites are looked up again by key
 * after any call that can rebuild them. Assertions read decorations by name off a sprite or the
 * scene canvas, so a missing decoration shows up as null.
 */
using System.Linq;
using AldaRix.Drawing;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.SilverLight;
using AldaRix.GameEngine.Sprite;
using Server.Data;
using UnityEngine;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// Builds a zone with the leader at (x, y), role 7 at (1500, 800) and monster 9 at (1500,
    /// 1200); the optional callback runs after these defaults, so a test can add entries or replace
    /// them.
    /// </summary>
    private static PlayZone Start(System.Action<GData> more = null, int x = 1000, int y = 800)
    {
        return Play.Start(data =>
        {
            data.roleData.PosX = x;
            data.roleData.PosY = y;
            data.OtherRoles[7] = new RoleData { RoleID = 7, PosX = 1500, PosY = 800, LifeV = 1000, MaxLifeV = 1000 };
            data.SystemMonsters[9] = new MonsterData { RoleID = 9, ExtensionID = 1, PosX = 1500, PosY = 1200, LifeV = 100, MaxLifeV = 100 };
            if (null != more)
            {
                more(data);
            }
        });
    }

    private static GSprite Sprite(string key)
    {
        return Global.Data.GameScene.FindSprite(key);
    }

    /// <summary>
    /// Every hurt in these tests comes from monster 9, and the test picks the victim, the magic
    /// code and the life left.
    /// </summary>
    private static void Hurt(int roleID, int magicCode, double life)
    {
        Global.Data.GameScene.NotifyInjured(roleID, 9, magicCode, life, Quaternion.identity);
    }

    /// <summary>
    /// The as-cast gives null both when nothing has that name and when the match is not a
    /// GDecoration, so Assert.Null checks cover either case.
    /// </summary>
    private static GDecoration Deco(Canvas canvas, string name)
    {
        return canvas.FindName(name) as GDecoration;
    }

    /// <summary>
    /// Assert.Single fails on zero or several children with the name, which is how tests prove a
    /// decoration was replaced rather than stacked.
    /// </summary>
    private static GDecoration One(Canvas canvas, string name)
    {
        return (GDecoration)Assert.Single(canvas.Children, c => c.Name == name);
    }

    [Fact]
    public void ClickSelectsLocksAndWalks()
    {
        // Clicks one second apart count as two separate clicks: the first only selects, the second
        // locks.
        PlayZone zone = Start();
        GSprite foe = Sprite("Role_9");

        Play.Click(zone, 12, 1500, 1200);
        // A selected monster carries decoration code 31 and no lock decoration yet.
        Assert.Equal(31, Deco(foe, "lockedDeco").Code);
        Assert.Null(foe.FindName("lockTargetDeco"));
        Play.Click(zone, 13, 1500, 1200);
        Assert.Equal(305, Deco(foe, "lockTargetDeco").Code);
        // The walk target for the locked monster is (1440, 1168), which is 60 left of and 32 above
        // the monster at (1500, 1200).
        Assert.Equal(new Point(1440, 1168), Global.Data.Storyboards["Leader"]);

        Play.Click(zone, 14, 2000, 1000);
        // A ground click leaves a marker at (2016, 1008) while the leader ends on the clicked
        // point itself.
        GDecoration marker = Deco(zone.scene, "Decoration_98");
        Assert.Equal(new[] { 2016.0, 1008.0 }, new[] { marker.cx, marker.cy });
        Assert.Equal(new Point(2000, 1000), Sprite("Leader").Coordinate);
    }

    [Fact]
    public void QuickMissLocksTheSelectionElseWalks()
    {
        PlayZone zone = Start();
        GSprite leader = Sprite("Leader");
        GSprite role = Sprite("Role_7");
        GSprite foe = Sprite("Role_9");

        // A ground click 0.25 s after selecting a monster locks that monster instead of walking:
        // the leader heads for the monster and no ground marker appears.
        Play.Click(zone, 12, 1500, 1200);
        Play.Click(zone, 12.25f, 2000, 1000);
        Assert.Equal(305, Deco(foe, "lockTargetDeco").Code);
        Assert.Equal(new Point(1440, 1168), leader.Coordinate);
        Assert.Null(zone.scene.FindName("Decoration_98"));

        // With a 0.5 s gap the second click is an ordinary ground click, so the leader walks there
        // and the selection is dropped.
        Play.Click(zone, 13, 1500, 1200);
        Play.Click(zone, 13.5f, 2000, 1000);
        Assert.Equal(new Point(2000, 1000), leader.Coordinate);
        Assert.Null(foe.FindName("lockedDeco"));

        // While the watched sprite is the monster, even a quick second click walks instead of
        // locking.
        Global.WatchSprite = foe;
        Play.Click(zone, 14, 1500, 1200);
        Play.Click(zone, 14.25f, 2500, 1000);
        Assert.Equal(new Point(2500, 1000), leader.Coordinate);

        // Selecting role 7 moves the selection to it (code 30 instead of the monster's 31), and
        // clicking the role again locks neither sprite.
        Play.Click(zone, 15, 1500, 1200);
        Play.Click(zone, 16, 1500, 800);
        Assert.Equal(30, Deco(role, "lockedDeco").Code);
        Assert.Null(foe.FindName("lockedDeco"));
        Play.Click(zone, 17, 1500, 800);
        Assert.Null(role.FindName("lockTargetDeco"));
        Assert.Null(foe.FindName("lockTargetDeco"));
    }

    [Fact]
    public void MuchClickAndOneGroundMarker()
    {
        PlayZone zone = Start();
        // Four clicks 1/8 s apart; MuchClick stays false before each one and turns true only after
        // the fourth.
        float[] times = { 12, 12.125f, 12.25f, 12.375f };
        for (int i = 0; i < 4; i++)
        {
            Assert.False(zone.scene.MuchClick());
            Play.Click(zone, times[i], 2000 + 100 * i, 1010);
        }
        Assert.True(zone.scene.MuchClick());
        // All four ground clicks share one marker, left by the last click at x 2300.
        Assert.Equal(2272, One(zone.scene, "Decoration_98").cx);
        // Half a second after the last click the burst no longer counts.
        Time.fixedTime = 12.75f;
        Assert.False(zone.scene.MuchClick());

        for (int i = 0; i < 3; i++)
        {
            Play.Click(zone, times[i] + 1, 2000, 1010);
        }
        Assert.Null(Sprite("Leader").FindName("lockedDeco"));
        // A fourth quick click that lands on the monster, not the ground, leaves MuchClick false.
        Play.Click(zone, 13.375f, 1500, 1200);
        Assert.False(zone.scene.MuchClick());
    }

    [Fact]
    public void SafeRegionLeaderWalksBesideSkippingBlockedCells()
    {
        // Leader starts at (160, 80); monster 10 stands at (736, 368) and monster 11 at (-100,
        // -100).
        PlayZone zone = Start(data =>
        {
            data.SystemMonsters[10] = new MonsterData { RoleID = 10, ExtensionID = 1, PosX = 736, PosY = 368 };
            data.SystemMonsters[11] = new MonsterData { RoleID = 11, ExtensionID = 1, PosX = -100, PosY = -100 };
        }, 160, 80);
        GSprite leader = Sprite("Leader");

        // A double click on monster 10 sets no lock target, and the leader stops at (800, 336), 64
        // right of and 32 above the monster, rather than on it.
        Play.Click(zone, 12, 736, 368);
        Play.Click(zone, 13, 736, 368);
        Assert.Null(Sprite("Role_10").FindName("lockTargetDeco"));
        Assert.Equal(new Point(800, 336), leader.Coordinate);
        // Double-clicking monster 11 moves the leader to its exact point.
        Play.Click(zone, 14, -100, -100);
        Play.Click(zone, 15, -100, -100);
        Assert.Equal(new Point(-100, -100), leader.Coordinate);
    }

    [Fact]
    public void HurtShowsLifeAndDecorations()
    {
        PlayZone zone = Start();
        GSprite leader = Sprite("Leader");

        // Magic code 100 leaving the leader at 50 life gives the low-life window, Decoration_200,
        // a 15000-tick DelayDecoration_201 and a red 15000-tick mask.
        Hurt(1, 100, 50);

        Assert.Equal(3, leader.LifeWidth, 6);
        Assert.True(zone.PlainWindows.ContainsKey("roleLowLifeWindow"));
        Assert.NotNull(leader.FindName("Decoration_200"));
        Assert.Equal(15000, Deco(leader, "DelayDecoration_201").LifeTicks);
        Assert.Equal(0xffff0000, leader.MaskBrush.Color);
        Assert.Equal(15000, leader.MaskTicks);
    }

    [Fact]
    public void LowLifeWindowForTheLeaderOnly()
    {
        PlayZone zone = Start();
        System.Func<bool> open = () => zone.PlainWindows.ContainsKey("roleLowLifeWindow");

        // The low-life window opens at 100 life and closes at 101, and a hurt to role 7 never
        // opens it.
        Hurt(1, 0, 100);
        Assert.True(open());
        Hurt(1, 0, 101);
        Assert.False(open());
        Hurt(7, 0, 50);
        Assert.False(open());
    }

    [Fact]
    public void LingeringDecorationByLevelAndHangPos()
    {
        // The leader knows skill 100 at level 3; that level changes how long its delayed
        // decoration lasts.
        PlayZone zone = Start(data => data.roleData.SkillDataList.Add(new SkillData { SkillID = 100, SkillLevel = 3 }));
        GSprite leader = Sprite("Leader");
        GSprite role = Sprite("Role_7");

        // Magic 102 gives no delayed decoration on the leader, while magic 100 does.
        Hurt(1, 102, 900);
        Assert.Null(leader.FindName("DelayDecoration_201"));
        Hurt(1, 100, 900);
        // Lifetimes seen here: 15000 ticks with no skill entry, 16000 at level 1 and 18000 at
        // level 3.
        Assert.Equal(18000, Deco(leader, "DelayDecoration_201").LifeTicks);
        Global.Data.roleData.SkillDataList[0].SkillLevel = 1;
        Time.fixedTime = 11;
        Hurt(1, 100, 900);
        // The second hurt with magic 100 replaces the delayed decoration rather than adding
        // another.
        Assert.Equal(16000, One(leader, "DelayDecoration_201").LifeTicks);

        // Magic 101 on role 7 puts a single DelayDecoration_202 on the scene at the role's x, and
        // nothing on the role itself.
        Hurt(7, 101, 900);
        Hurt(7, 101, 800);
        Assert.Equal(1500, One(zone.scene, "DelayDecoration_202").cx);
        Assert.Null(role.FindName("Decoration_202"));

        // For the same 20000 argument, magic 100 with last argument 0 gives 25000 mask ticks,
        // magic 101 with 2 gives 22000 and a blue mask, and magic 103 removes the mask.
        zone.scene.NotifyDelayColor(7, 100, 20000, 0);
        Assert.Equal(25000, role.MaskTicks);
        zone.scene.NotifyDelayColor(7, 101, 20000, 2);
        Assert.Equal(new object[] { 22000L, 0xff0000ff }, new object[] { role.MaskTicks, role.MaskBrush.Color });
        zone.scene.NotifyDelayColor(7, 103, 20000, 2);
        Assert.Null(role.MaskBrush);
    }

    [Fact]
    public void MapMagicLingersNearTheLeader()
    {
        PlayZone zone = Start();

        // The leader stands at (1000, 800); only the magic at (1200, 900) adds a lingering 201
        // decoration, the far points at (3000, 900) and (1000, 2300) give only code 200, and magic
        // 101 gives 202.
        zone.scene.NotifyMapMagic(1200, 900, 100);
        zone.scene.NotifyMapMagic(3000, 900, 100);
        zone.scene.NotifyMapMagic(1000, 2300, 100);
        zone.scene.NotifyMapMagic(1200, 900, 101);

        GDecoration[] decos = zone.scene.Children.OfType<GDecoration>().ToArray();
        Assert.Equal(new[] { 201, 200, 200, 200, 202 }, decos.Select(d => d.Code));
        Assert.Equal(new[] { 1200.0, 900.0, 15000 }, new[] { decos[0].cx, decos[0].cy, decos[0].LifeTicks });
    }

    [Fact]
    public void HideAndShowOthers()
    {
        PlayZone zone = Start(data =>
        {
            data.FakeRoles[5] = new FakeRoleData { FakeRoleID = 5, MyRoleDataMini = new RoleDataMini() };
            data.BiaoChes[20] = new BiaoCheData { BiaoCheID = 20, OwnerRoleID = 1 };
            data.BiaoChes[21] = new BiaoCheData { BiaoCheID = 21, OwnerRoleID = 7 };
        });
        // Indexes 0 to 3 belong to others (role 7, fake role 5, role 7's escort 21, role 7's pet);
        // indexes 4 to 7 are the leader, the monster, the leader's escort 20 and the leader's pet.
        GSprite[] sprites = { Sprite("Role_7"), Sprite("Role_5"), Sprite("Role_21"), U3DUtils.NEW<GSprite>(),
            Sprite("Leader"), Sprite("Role_9"), Sprite("Role_20"), U3DUtils.NEW<GSprite>() };
        sprites[3].OwnerRoleID = 7;
        sprites[7].OwnerRoleID = 1;
        sprites[3].SpriteType = sprites[7].SpriteType = GSpriteTypes.Pet;
        zone.scene.Add(sprites[3]);
        zone.scene.Add(sprites[7]);

        // Hiding affects only the first four, and showing restores all eight.
        zone.scene.HideAllOtherRoles();
        Assert.Equal(new[] { false, false, false, false, true, true, true, true }, sprites.Select(s => s.Visibility));
        zone.scene.ShowAllOtherRoles();
        Assert.Equal(new[] { true, true, true, true, true, true, true, true }, sprites.Select(s => s.Visibility));
    }

    [Fact]
    public void BodyChangeReloadsAtCellAndFacing()
    {
        PlayZone zone = Start();
        GSprite role = Sprite("Role_7");
        // Role 7 is moved and turned, and the leader is walked and turned, so the rebuilt sprites
        // can be checked to keep these values.
        role.cx = 1600;
        role.Direction = 2;
        Global.Data.OtherRoles[7].GoodsDataList.Add(new GoodsData { GoodsID = 1001, Using = 1 });
        Play.Click(zone, 12, 2000, 1000);
        Sprite("Leader").Direction = 6;
        Global.Data.roleData.GoodsDataList.Add(new GoodsData { GoodsID = 1003, Using = 1 });

        zone.scene.NotifyChangeBody(7);
        zone.scene.NotifyChangeBody(1);

        // The sprite is fetched again because the body change replaces it; the new one wears the
        // goods marked as used and keeps position and facing.
        GSprite newRole = Sprite("Role_7");
        Assert.Equal(new[] { 1001 }, newRole.BodyGoods);
        Assert.Equal(new[] { 1600.0, 800, 2 }, new[] { newRole.cx, newRole.cy, newRole.Direction });
        GSprite leader = Sprite("Leader");
        Assert.Equal(new[] { 1003 }, leader.BodyGoods);
        Assert.Equal(new[] { 2000.0, 1000, 6 }, new[] { leader.cx, leader.cy, leader.Direction });
    }

    [Fact]
    public void TalkTextSetAndCleared()
    {
        PlayZone zone = Start();

        // Talk text is set per role ID (1 is the leader) and clearing sets every role's text to an
        // empty string.
        zone.scene.ShowRoleTalkText(1, "hi");
        zone.scene.ShowRoleTalkText(7, "yo");
        Assert.Equal(new[] { "hi", "yo" }, new[] { Sprite("Leader").VTalk, Sprite("Role_7").VTalk });

        zone.scene.ClearAllRoleTalkText();
        Assert.Equal(new[] { "", "" }, new[] { Sprite("Leader").VTalk, Sprite("Role_7").VTalk });
    }

    [Fact]
    public void MapOffsetsClamp()
    {
        PlayZone zone = Start();

        // With the leader at (1000, 800) the map offset is (-360, -440); after walking to (3900,
        // 2950) it is (-2720, -2280).
        Assert.Equal(new Point(-360, -440), zone.scene.GetMapPoint());
        Assert.Equal(new[] { -100, 0, -400 }, new[] { zone.scene.GetLeaderMapPointValueX(2, 800, 2000),
            zone.scene.GetLeaderMapPointValueX(1, 2400, 4000), zone.scene.GetLeaderMapPointValueX(1, 800, 1200) });
        Assert.Equal(new[] { -66, -280 }, new[] { zone.scene.GetLeaderMapPointValueY(3, 400, 2000), zone.scene.GetLeaderMapPointValueY(1, 720, 1000) });
        Play.Click(zone, 12, 3900, 2950);
        Assert.Equal(new Point(-2720, -2280), zone.scene.GetMapPoint());
    }
}
