using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : HostTest
{
    [Fact]
    public void RosterFollowsTheLevelRulesAndTheStartButtonStartsTheBattle()
    {
        Fight(5, "咔咔");
        var hand = UIMgr.Instance.roleCardGoList;
        Assert.Equal(new[] { "僵尸" }, hand.Select(c => c.GetComponent<RoleCardCo>().roleAbConf.roleName));
        Assert.True(Find(ChooseCard("兔兔豌豆射手") + "/禁用").activeSelf);
        Run("click " + ChooseCard("兔兔豌豆射手"), "click " + ChooseCard("低阶史莱姆"));
        Assert.Equal(new[] { "僵尸", "低阶史莱姆" }, UIMgr.Instance.roleAbConfList.Select(c => c.roleName));
        Assert.Equal(Color.green, Find<Image>(ChooseCard("低阶史莱姆")).color);

        Run("press " + ChooseCard("低阶史莱姆"));
        Assert.Equal("低阶史莱姆", Find<Text>("Canvas/角色详情/名字").text);
        Assert.True(Find("Canvas/角色详情").activeSelf);
        Run("release " + ChooseCard("低阶史莱姆"));
        Assert.False(Find("Canvas/角色详情").activeSelf);

        Run("click " + HandCard("低阶史莱姆"), "click " + HandCard("僵尸"));
        Assert.Equal(new[] { "僵尸" }, UIMgr.Instance.roleAbConfList.Select(c => c.roleName));
        Assert.Equal(Color.white, Find<Image>(ChooseCard("低阶史莱姆")).color);
        Assert.False(GameMgr.instance.isGameStarted);
        Run("click Canvas/选人/开始战斗", "wait 0.5");
        Assert.True(GameMgr.instance.isGameStarted);
        Assert.False(Find("Canvas/选人").activeSelf);
        NoErrors();
    }

    [Fact]
    public void AtMostFourteenRolesAreChosen()
    {
        Fight(0, Assets.Roles.Keys.ToArray());
        foreach (var role in Assets.Roles.Keys) Run("click " + ChooseCard(role));
        Assert.Equal(14, UIMgr.Instance.roleAbConfList.Count);
        Assert.Equal(14, Find("Canvas/手牌").transform.childCount);
    }

    [Fact]
    public void DraggingACardPlacesPaysAndCoolsDownWhileRightClickAndBadTilesCancel()
    {
        Fight(0);
        Choose("兔兔豌豆射手");
        var card = HandCard("兔兔豌豆射手");
        Run("press " + card, "mouse " + Tile(2, 1));
        Assert.True(Find("Grid/行1/格2/green").activeSelf);
        Assert.True(FightMgr.Instance._role.transform.position == new Vector3(Scenes.TileX(2), Scenes.TileY(1), 0));
        Run("button 1 down", "button 1 up", "release " + card);
        Assert.Empty(Team("team1"));
        Assert.False(Find("Grid/行1/格2/green").activeSelf);
        Run("drag " + card + " 20 0");
        Assert.Empty(Team("team1"));
        Assert.Equal(300, Stock(SimResType.食物));

        Run("drag " + card + " " + Tile(2, 1), "wait 0.5");
        var role = Assert.Single(Team("team1"));
        Assert.Equal(Scenes.TileX(2), role.transform.position.x, 3);
        Assert.True(GridMgr.instance.GetGridByGridPos(new Vector2(2, 1)).haveRole);
        Assert.Equal(200, Stock(SimResType.食物));
        Assert.True(Find(card + "/遮罩").activeSelf);
        Run("drag " + card + " " + Tile(2, 1));
        Assert.Single(Team("team1"));
        Run("wait 3");
        Assert.False(Find(card + "/遮罩").activeSelf);
        Run("press " + card, "mouse " + Tile(2, 1));
        Assert.True(Find("Grid/行1/格2/red").activeSelf);
        Run("release " + card, "wait 0.1");
        Assert.Single(Team("team1"));
        SetStock(SimResType.食物, 50);
        Run("wait 0.1");
        Assert.True(Find(card + "/遮罩").activeSelf);
        NoErrors();
    }

    [Fact]
    public void WavesComeAtTheirTimesWithWeaponsByChanceAndFillTheWaveBar()
    {
        Fight(1);
        Choose();
        Assert.Equal(2, EnemyMgr.Instance.enemyIconList.Count);
        Run("wait 4.5");
        Assert.Empty(Team("team2"));
        Run("wait 1");
        Assert.Equal(3, Team("team2").Count);
        Assert.Equal(5.5f / 20, Find<Image>("Canvas/波数条/进度").fillAmount, 1);
        Run("wait 17");
        var zombies = Team("team2");
        Assert.Equal(7, zombies.Count);
        Assert.Equal(4, zombies.Count(z => z.GetComponent<RoleCo>().roleWeaponCo.roleWeaponList.Any(w => w.name == "路障帽子")));
        Assert.True(EnemyMgr.Instance.waveEnd);
        NoErrors();
    }

    [Fact]
    public void EndlessModeSpendsTheWaveBudget()
    {
        Fight(6);
        Choose();
        Run("wait 3");
        Assert.Equal(2, EnemyMgr.Instance.curEndlessLevelLV);
        var first = Team("team2");
        Assert.InRange(first.Sum(z => z.GetComponent<RoleCo>().roleAbCo.roleAbConf.lv + z.GetComponent<RoleCo>().roleWeaponCo.roleWeaponList.Sum(w => w.GetComponent<WeaponCo>().weaponConf.weapon.lv)), 1, 2);
        Run("wait 16");
        Assert.Equal(3 + 2, EnemyMgr.Instance.curEndlessLevelLV);
        NoErrors();
    }

    [Fact]
    public void ShooterBulletsAndBitesFightUntilOneSideDies()
    {
        Fight(5);
        Choose();
        Run("drag " + HandCard("僵尸") + " " + Tile(6, 0), "wait 2");
        var zombie = Assert.Single(Team("team2")).GetComponent<RoleCo>();
        var shooter = Team("team1").Select(g => g.GetComponent<RoleCo>()).First(r => r.transform.position.y > 3);
        Assert.True(zombie.transform.position.x < Scenes.TileX(6));
        Assert.True(zombie.roleAbCo.roleAb.hp < zombie.roleAbCo.roleAb.hpMax);
        Run("wait 30");
        Assert.True(shooter.roleAbCo.roleAb.hp < shooter.roleAbCo.roleAb.hpMax || !zombie);
        Assert.False(zombie);
        NoErrors();
    }

    [Fact]
    public void ClearingTheLastWaveWinsAndSavesTheRewards()
    {
        Fight(0);
        Choose("兔兔豌豆射手", "低阶史莱姆");
        SetStock(SimResType.食物, 10000);
        Run("click Canvas/速度");
        for (int row = 0; row < 5; row++) Run("drag " + HandCard("兔兔豌豆射手") + " " + Tile(0, row), "wait 3");
        Run("wait 60");
        Assert.True(Find("Canvas/胜利").activeSelf);
        Assert.Equal(new[] { "100" }.Concat(Assets.Levels[0].levelRewardRole.Select(r => r.roleName)), Find("Canvas/胜利/奖励").transform.Cast<Transform>().Select(t => t.GetComponent<SimpleCardCo>().nameText.text));
        Run("scene MainMenu");
        var player = DataSaveMgr.Instance.playerData;
        Assert.Equal(0, player.coin);
        Assert.Contains("咔咔", player.roleList);
        Assert.Equal(new[] { 0 }, player.finishedLevelIdList);
        Assert.Equal(new[] { 0, 1 }, player.unlockLevelIdList);
        NoErrors();
    }

    [Fact]
    public void AnEnemyReachingTheLineLoses()
    {
        Fight(0);
        Choose();
        Run("click Canvas/速度", "wait 15");
        Assert.True(Find("Canvas/失败").activeSelf);
        Assert.True(GameMgr.instance.isGameEnd);
        Assert.False(Find("Canvas/胜利").activeSelf);
    }
}
