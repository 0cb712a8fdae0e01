using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.SilverLight;
using ClientCommon;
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
            data.LeadInfo.TaskTargetPos = new Vector3(12.7f, 0, 9.3f);
        });
        zone.ShowWorldNavigationWindow(false);

        Play.Frame(zone, 12, KeyCode.F4);

        Assert.Equal(new[] { "-moveto 1 1200 900" }, Play.Chats());
        Assert.Equal("MapCode = 1", zone.GameHintPart.Hints[0]);
        Assert.False(zone.PlainWindows.ContainsKey("worldNavigationWindow"));
    }

    [Fact]
    public void ErrcodeHintsEachListedCode()
    {
        PlayZone zone = Play.Start();

        zone.Errcode((int)BuildRetType.mybuildRetType_overLimit);
        zone.Errcode((int)BuildRetType.mybuildRetType_roleDataError);
        zone.Errcode((int)BuildRetType.mybuildRetType_zuanshi);
        zone.Errcode(999);

        Assert.Equal(new[] { "总等级不够", "背包空间不够", "", "" }, zone.GameHintPart.Hints);
        BaodianGuidePart guide = (BaodianGuidePart)Play.Window(zone, "baodianGuideWindow").Body.Children[0];
        Assert.Equal(BaodianGuidePart.GuideType.NeedZuanshi, guide.Type);
    }

    [Fact]
    public void OnPreChangeMapBlocksBelowTheMapsLevel()
    {
        Play.Start(data => data.roleData.ChangeLifeCount = 1);

        Global.Data.roleData.Level = 59;
        Assert.True(PlayZone.OnPreChangeMap(2));
        Global.Data.roleData.Level = 60;
        Assert.False(PlayZone.OnPreChangeMap(2));
        Assert.Equal(new[] { "等级不足，无法传送！" }, PlayZone.GlobalPlayZone.GameHintPart.Hints);
    }
}
