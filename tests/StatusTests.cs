/*
 * Checks how the leader's and the clicked target's status panels follow game data: quick-key
 * buttons, the experience bar, the leader face and the faces for roles, fake roles, monsters,
 * bosses, gatherables, flags and escorts. Values reach the panels through notify calls, hurt
 * reports and Play.Frame, and several tests rely on the leader face redrawing only on the frame
 * after a hurt. Expected values are ratios traced from the data each test sets up.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.SilverLight;
using Server.Data;
using UnityEngine;
using Xunit;

public class StatusTests
{
    [Fact]
    public void QuickKeyBarSkillStartsItsAnimation()
    {
        // The main quick bar sits inside the bottom menu at (43, 43) with two buttons.
        PlayZone zone = Play.Start();
        GQuickKeyBar bar = zone.MainQuickBar;
        Assert.Same(zone.BottomMenu, bar.Parent);
        Assert.Equal(new double[] { 43, 43, 2 }, new double[] { bar.Left, bar.Top, bar.Children.Count });
        // Pressing button 1 adds nothing to the root, while pressing button 0 appends exactly one
        // canvas, so the new child is found at the old child count.
        int count = zone.Root.Children.Count;

        ((GButton)bar.Children[1]).MouseLeftButtonUp(null, null);
        Assert.Equal(count, zone.Root.Children.Count);
        ((GButton)bar.Children[0]).MouseLeftButtonUp(null, null);

        Canvas animation = zone.Root.Children[count];
        // The appended canvas is SkillAnimation_100_1 at (43, 643).
        Assert.Equal("SkillAnimation_100_1", animation.Name);
        Assert.Equal(new double[] { 43, 643 }, new double[] { animation.Left, animation.Top });
    }

    [Fact]
    public void ExperienceReportAndHurtReportReachTheLeaderStatus()
    {
        PlayZone zone = Play.Start(data =>
        {
            // Level 1 needs 100 experience, scaled by proportion 1.5 because ChangeLifeCount is 1:
            // 30 of 150 gives 0.2 and the text "30 / 150".
            data.roleData.Level = 1;
            data.roleData.ChangeLifeCount = 1;
            data.LevelUpExperienceList = new long[] { 0, 100 };
            data.LevelUpExpProportionList[1] = 1.5;
        });
        zone.NotifyRoleExperience(30);
        Assert.Equal(0.2, zone.LeaderExperience.EXPPercent);
        Assert.Equal("30 / 150", zone.LeaderExperience.ExpValue);

        // The hurt falls between two frames; the face shows 300 of 1000, that is 0.3, only after
        // the second frame.
        Play.Frame(zone, 11);
        zone.scene.NotifyInjured(1, 7, 0, 300, Quaternion.identity);
        Play.Frame(zone, 12);
        Assert.Equal(0.3, zone.LeaderRoleFace.LifePercent);
        Assert.Equal("300/1000", zone.LeaderRoleFace.LifeText);
    }

    [Fact]
    public void ExperienceBarUnscaledBlankAndFull()
    {
        PlayZone zone = Play.Start(data =>
        {
            // ChangeLifeCount stays 0 here, so the 1.5 proportion is not applied: 50 of 100 gives
            // 0.5.
            data.roleData.Level = 1;
            data.LevelUpExperienceList = new long[] { 0, 100 };
            data.LevelUpExpProportionList[1] = 1.5;
        });
        ExperienceBar bar = zone.LeaderExperience;
        zone.NotifyRoleExperience(50);
        Assert.Equal(0.5, bar.EXPPercent);
        Assert.Equal("50 / 100", bar.ExpValue);

        // Level 0 blanks the bar, and level 2, past the end of the experience list, fills it and
        // shows the raw amount alone.
        Global.Data.roleData.Level = 0;
        zone.NotifyRoleExperience(60);
        Assert.Equal(0, bar.EXPPercent);
        Assert.Equal("", bar.ExpValue);

        Global.Data.roleData.Level = 2;
        zone.NotifyRoleExperience(70);
        Assert.Equal(1, bar.EXPPercent);
        Assert.Equal("70", bar.ExpValue);
    }

    [Fact]
    public void LeaderFaceRefreshesOncePerRequest()
    {
        PlayZone zone = Play.Start(data =>
        {
            // Life and magic start above their maxima; after the first frame both are cut down to
            // 1000 and 200, and both bars read 1.
            data.roleData.LifeV = 1500;
            data.roleData.MagicV = 300;
            data.roleData.MaxMagicV = 200;
            data.roleData.ChangeLifeCount = 2;
            data.roleData.VIPLevel = 3;
        });
        RoleFace face = zone.LeaderRoleFace;
        RoleData role = Global.Data.roleData;
        Play.Frame(zone, 11);
        Assert.Equal(new double[] { 1, 1, 1000, 200 }, new double[] { face.LifePercent, face.MagicPercent, role.LifeV, role.MagicV });
        // The level text is the level followed by the change-life count in brackets.
        Assert.Equal(new[] { "1000/1000", "200/200", "50[2转]" }, new[] { face.LifeText, face.MagicText, face.VLevel });
        Assert.Equal(3, face.VipLev);

        // Changing the level alone does not refresh the face; the text changes only on the frame
        // after a hurt report.
        role.Level = 51;
        Play.Frame(zone, 12);
        Assert.Equal("50[2转]", face.VLevel);

        // With both maxima at zero, the percentages and texts keep their earlier values after the
        // refresh.
        role.MaxLifeV = 0;
        role.MaxMagicV = 0;
        zone.scene.NotifyInjured(1, 7, 0, 400, Quaternion.identity);
        Play.Frame(zone, 13);
        Assert.Equal("51[2转]", face.VLevel);
        Assert.Equal(new double[] { 1, 1 }, new double[] { face.LifePercent, face.MagicPercent });
        Assert.Equal(new[] { "1000/1000", "200/200" }, new[] { face.LifeText, face.MagicText });

        // A hurt reported while the leader face is absent does not leave a refresh pending for
        // when the face is put back.
        zone.LeaderRoleFace = null;
        zone.scene.NotifyInjured(1, 7, 0, 300, Quaternion.identity);
        Play.Frame(zone, 14);
        zone.LeaderRoleFace = face;
        role.Level = 52;
        Play.Frame(zone, 15);
        Assert.Equal("51[2转]", face.VLevel);
    }

    [Fact]
    public void ClickedRoleShowsItsFaceAndHurtUpdatesIt()
    {
        // Role 2 has 300 of 600 life and 50 of 200 magic, so its face should read 0.5 and 0.25.
        PlayZone zone = Play.Start(data => data.OtherRoles[2] = new RoleData { RoleID = 2, RoleName = "Foe", ZoneID = 3, Level = 40, ChangeLifeCount = 1, Occupation = 12, RoleSex = 1, TeamID = 5, LifeV = 300, MaxLifeV = 600, MagicV = 50, MaxMagicV = 200, PosX = 1300, PosY = 800 });
        Play.Click(zone, 11, 1300, 800);

        RoleFace face = zone.ObjectRoleFace;
        Assert.True(face.Visibility && face.TeamMode);
        // The shown name carries the zone prefix S3, and a role with a team shows in team mode.
        Assert.Equal(new[] { "Foe", "S3.Foe", "40[1转]", "WWWPng/Face/21_0.png" }, new[] { face.VSName, face.ShowName, face.VLevel, face.RolePhotoUrl });
        Assert.Equal(new double[] { 2, 0.5, 0.25 }, new double[] { face.RoleID, face.LifePercent, face.MagicPercent });

        // Hurting role 2 down to 150 gives 150 / 600 = 0.25.
        zone.scene.NotifyInjured(2, 1, 0, 150, Quaternion.identity);
        Assert.Equal(0.25, face.LifePercent);
    }

    [Fact]
    public void FakeRoleFaceTakesOnlyItsOwnHurt()
    {
        PlayZone zone = Play.Start(data =>
        {
            data.OtherRoles[2] = new RoleData { RoleID = 2, PosX = 1300, PosY = 800 };
            data.FakeRoles[4] = new FakeRoleData { FakeRoleID = 4, MyRoleDataMini = new RoleDataMini { RoleID = 40, RoleName = "Fake", Level = 30, Occupation = 1, LifeV = 100, MaxLifeV = 400, PosX = 1600, PosY = 800 } };
        });
        // Clicking the fake role shows its face under the fake role ID 4, not the RoleID 40 inside
        // its mini data, and without team mode.
        Play.Click(zone, 11, 1600, 800);
        RoleFace face = zone.ObjectRoleFace;
        Assert.True(face.Visibility && !face.TeamMode);
        Assert.Equal(new[] { "Fake", "30[0转]", "WWWPng/Face/10_0.png" }, new[] { face.VSName, face.VLevel, face.RolePhotoUrl });
        Assert.Equal(4, face.RoleID);

        zone.scene.NotifyInjured(2, 1, 0, 0, Quaternion.identity);
        Assert.Equal(0, face.LifePercent);
        // Only a hurt naming fake role 4 sets its bar: 200 of its 400 maximum gives 0.5.
        zone.scene.NotifyInjured(4, 1, 100, 200, Quaternion.identity);
        Assert.Equal(0.5, face.LifePercent);
    }

    [Fact]
    public void MonsterBossGatherableBannerAndOtherFaces()
    {
        PlayZone zone = Play.Start(data =>
        {
            data.SystemMonsters[3] = new MonsterData { RoleID = 3, RoleName = "Wolf", ExtensionID = 1, MonsterLevel = 7, LifeV = 30, MaxLifeV = 120, PosX = 1300, PosY = 800 };
            data.SystemMonsters[5] = new MonsterData { RoleID = 5, ExtensionID = 2, LifeV = 250, MaxLifeV = 300, PosX = 1500, PosY = 800 };
            data.SystemMonsters[6] = new MonsterData { RoleID = 6, ExtensionID = 2, LifeV = 100, MaxLifeV = 600, PosX = 1700, PosY = 800 };
            data.SystemMonsters[7] = new MonsterData { RoleID = 7, ExtensionID = 3, LifeV = 10, MaxLifeV = 40, PosX = 1900, PosY = 800 };
            data.SystemMonsters[8] = new MonsterData { RoleID = 8, MonsterType = 1101, MasterRoleID = 9, LifeV = 5, PosX = 2100, PosY = 800 };
            data.JunQis[10] = new JunQiData { JunQiID = 10, QiName = "Flag", LifeV = 200, CurrentLifeV = 50, PosX = 2300, PosY = 800 };
            data.BiaoChes[11] = new BiaoCheData { BiaoCheID = 11, PosX = 2500, PosY = 800 };
            data.SystemMonsters[12] = new MonsterData { RoleID = 12, ExtensionID = 4, LifeV = 100, MaxLifeV = 100, PosX = 2700, PosY = 800 };
        });
        RoleFace monster = zone.MonsterFace;
        BossFace boss = zone.BossFace;
        // Monster 3 has 30 of 120 life, 0.25, and hurting it to 60 gives 0.5 on the ordinary
        // monster face.
        Play.Click(zone, 11, 1300, 800);
        Assert.True(monster.Visibility);
        Assert.Equal(new[] { "Wolf", "7" }, new[] { monster.VSName, monster.VLevel });
        Assert.Equal(0.25, monster.LifePercent);
        zone.scene.NotifyInjured(3, 1, 101, 60, Quaternion.identity);
        Assert.Equal(0.5, monster.LifePercent);

        // Extension 2 uses the boss face: 300 life split into three bars of 100, so 250 life is
        // three bars with the top one half full.
        Play.Click(zone, 12, 1500, 800);
        Assert.True(boss.Visibility && !monster.Visibility);
        Assert.Equal(new double[] { 5, 3, 100, 3, 0.5 }, new double[] { boss.RoleID, boss.BarCount, boss.BarLife, boss.LifeBars, boss.BarPercent });
        // At 150 life, two bars remain and the top one is half full.
        zone.scene.NotifyInjured(5, 1, 0, 150, Quaternion.identity);
        Assert.Equal(new double[] { 2, 0.5 }, new double[] { boss.LifeBars, boss.BarPercent });
        // This click on monster 6 at time 13 leaves the boss face on monster 5, with one bar left.
        Play.Click(zone, 13, 1700, 800);
        Assert.Equal(new double[] { 5, 100, 1 }, new double[] { boss.RoleID, boss.BarLife, boss.LifeBars });

        // Extension 3 goes back to the plain monster face: 10 of 40 is 0.25.
        Play.Click(zone, 14, 1900, 800);
        Assert.True(monster.Visibility && !boss.Visibility && 0.25 == monster.LifePercent);
        Play.Click(zone, 15, 1700, 800);
        // Monster 6 has 600 life, so each of its three bars holds 200; extension 4 splits 100 life
        // into two bars of 50.
        Assert.Equal(new double[] { 6, 200 }, new double[] { boss.RoleID, boss.BarLife });
        Play.Click(zone, 15.5f, 2700, 800);
        Assert.Equal(new double[] { 12, 2, 50 }, new double[] { boss.RoleID, boss.BarCount, boss.BarLife });

        // A monster of type 1101 opens the gather bar, which takes its role ID from MasterRoleID,
        // its total from the life value and its start from the click time (16 s gives 16000), and
        // hides both faces.
        Play.Click(zone, 16, 2100, 800);
        Assert.True(zone.caijiBar.Visibility && !boss.Visibility && !monster.Visibility);
        Assert.Equal(new[] { 9, 5, 16000 }, new[] { zone.caijiBar.RoleID, zone.caijiBar.TotalValue, zone.caijiBar.StartTicks });

        // A flag uses the monster face with its current life over its full life: 50 of 200 is
        // 0.25.
        Play.Click(zone, 17, 2300, 800);
        Assert.True(monster.Visibility);
        Assert.Equal(new object[] { "Flag", 0.25 }, new object[] { monster.VSName, monster.LifePercent });

        // Clicking an escort shows none of the three faces.
        Play.Click(zone, 18, 2500, 800);
        Assert.False(monster.Visibility || boss.Visibility || zone.ObjectRoleFace.Visibility);
    }
}
