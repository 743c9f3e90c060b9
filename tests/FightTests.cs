/*
 * Drives whole fights through HostTest. Each test starts a fight with Fight, taking a level index
 * and optional roles, and picks the roster with Choose or with clicks. It then feeds Run text
 * commands (click, press, release, drag, mouse, button, wait, scene, pick, axis) and checks scene
 * objects by path and the state of the manager singletons. ChooseCard, HandCard and Tile build the
 * paths, and Team and Stock read a side's units and a resource's stock. The tests depend on
 * Canvas/速度 clicks cycling from speed 1 to speed 2, then to pause, then back to speed 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : HostTest
{
    [Fact]
    public void RosterFollowsTheLevelRulesAndTheStartButtonStartsTheBattle()
    {
        // In level 1, 咔咔 is offered but shows 禁用, and clicking it leaves the chosen list empty.
        Fight(1, "咔咔");
        Assert.True(Find(ChooseCard("咔咔") + "/禁用").activeSelf);
        Run("click " + ChooseCard("咔咔"));
        Assert.Empty(UIMgr.Instance.roleAbConfList);
        // Level 5 starts with 僵尸 already in the hand while 兔兔豌豆射手 is disabled, so of the next two
        // clicks only 低阶史莱姆 is added, and its card turns green.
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

        // Clicking hand cards removes 低阶史莱姆 but keeps 僵尸, and the removed role's choose card goes
        // back to white.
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
        // Every role in Assets is clicked, yet both the chosen list and the 手牌 row stop at 14.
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
        // Pressing the card and hovering tile (2, 1) shows that tile's green marker and puts the
        // held unit at the tile's centre.
        Run("press " + card, "mouse " + Tile(2, 1));
        Assert.True(Find("Grid/行1/格2/green").activeSelf);
        Assert.True(FightMgr.Instance._role.transform.position == new Vector3(Scenes.TileX(2), Scenes.TileY(1), 0));
        // A right-button press and release during the drag cancels it, so the release places
        // nothing and hides the marker.
        Run("button 1 down", "button 1 up", "release " + card);
        Assert.Empty(Team("team1"));
        Assert.False(Find("Grid/行1/格2/green").activeSelf);
        // A drag ending at 20 0, away from any tile, places nothing, and the food stays at 300.
        Run("drag " + card + " 20 0");
        Assert.Empty(Team("team1"));
        Assert.Equal(300, Stock(SimResType.食物));

        // A real placement: food goes from 300 to 200, so the card costs 100, and the 遮罩 cover
        // appears.
        Run("drag " + card + " " + Tile(2, 1), "wait 0.5");
        var role = Assert.Single(Team("team1"));
        Assert.Equal(Scenes.TileX(2), role.transform.position.x, 3);
        Assert.True(GridMgr.instance.GetGridByGridPos(new Vector2(2, 1)).haveRole);
        Assert.Equal(200, Stock(SimResType.食物));
        Assert.True(Find(card + "/遮罩").activeSelf);
        // While the cover is up, a second drag onto the same tile adds nothing; after 3 s the
        // cover is gone.
        Run("drag " + card + " " + Tile(2, 1));
        Assert.Single(Team("team1"));
        Run("wait 3");
        Assert.False(Find(card + "/遮罩").activeSelf);
        // Over the now occupied tile the marker is red, and releasing there places nothing.
        Run("press " + card, "mouse " + Tile(2, 1));
        Assert.True(Find("Grid/行1/格2/red").activeSelf);
        Run("release " + card, "wait 0.1");
        Assert.Single(Team("team1"));
        // At 50 food, below the 100 cost, the cover shows again even though the cooldown is over.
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
        // Level 1 lists two wave icons. Nothing arrives by 4.5 s; three zombies arrive by 5.5 s,
        // when the bar reads 5.5 / 20 = 0.275 (checked to one decimal place); seven arrive by 22.5
        // s, four of them with 路障帽子.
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

        Run("scene MainMenu");
        // A copy of level 1 with waves of 14 and 20 zombies is put into LocalDataConf before the
        // fight scene loads.
        var level = Object.Instantiate(Assets.Levels[1]);
        level.waveList[0].waveRoleList[0].roleNum = 14;
        level.waveList[1].waveRoleList[0].roleNum = 20;
        level.waveList[1].waveTime = 6; // the last wave starts while the first one still comes
        GameResMgr.LocalDataConf.levelConf = level;
        Run("scene FightScene1");
        Choose();
        // Polls at most 120 times 0.1 s for all 14 + 20 = 34 zombies, and fails if waveEnd turns
        // true while fewer exist.
        for (int i = 0; i < 120 && Team("team2").Count < 34; i++)
        {
            Run("wait 0.1");
            Assert.False(EnemyMgr.Instance.waveEnd && Team("team2").Count < 34);
        }
        Assert.Equal(34, Team("team2").Count);
    }

    [Fact]
    public void EndlessModeSpendsTheWaveBudget()
    {
        Fight(6);
        Choose();
        Run("wait 3");
        // The endless level reads 2 after 3 s, 5 after 13 s and 7 after 19 s; the first group's
        // role levels plus weapon levels sum to 1 or 2.
        Assert.Equal(2, EnemyMgr.Instance.curEndlessLevelLV);
        var first = Team("team2");
        Assert.InRange(first.Sum(z => z.GetComponent<RoleCo>().roleAbCo.roleAbConf.lv + z.GetComponent<RoleCo>().roleWeaponCo.roleWeaponList.Sum(w => w.GetComponent<WeaponCo>().weaponConf.weapon.lv)), 1, 2);
        Run("wait 10");
        Assert.Equal(3 + 2, EnemyMgr.Instance.curEndlessLevelLV);
        Run("wait 6");
        Assert.Equal(3 + 2 * 2, EnemyMgr.Instance.curEndlessLevelLV);
        NoErrors();
    }

    [Fact]
    public void ShooterBulletsAndBitesFightUntilOneSideDies()
    {
        Fight(5);
        Choose();
        Run("drag " + HandCard("僵尸") + " " + Tile(6, 0), "wait 2");
        var zombie = Assert.Single(Team("team2")).GetComponent<RoleCo>();
        // The zombie went to row 0, and the shooter picked is the team1 unit above y = 3, which
        // the row formula in StealAnEnemy also puts in row 0 (y = 4 gives row 0).
        var shooter = Team("team1").Select(g => g.GetComponent<RoleCo>()).First(r => r.transform.position.y > 3);
        Assert.True(zombie.transform.position.x < Scenes.TileX(6));
        Assert.True(zombie.roleAbCo.roleAb.hp < zombie.roleAbCo.roleAb.hpMax);
        Run("wait 30");
        // Passes if the shooter lost hp or the zombie is already destroyed; the next line then
        // requires the zombie to be destroyed.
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
        // Places one shooter in each of rows 0 to 4 of column 0, 3 s apart so each cooldown has
        // ended, with food raised to 10000 to pay for all five.
        for (int row = 0; row < 5; row++) Run("drag " + HandCard("兔兔豌豆射手") + " " + Tile(0, row), "wait 3");
        Run("wait 60");
        Assert.True(Find("Canvas/胜利").activeSelf);
        // The reward row shows the text 100 first, then the reward role names of level 0 in order.
        Assert.Equal(new[] { "100" }.Concat(Assets.Levels[0].levelRewardRole.Select(r => r.roleName)), Find("Canvas/胜利/奖励").transform.Cast<Transform>().Select(t => t.GetComponent<SimpleCardCo>().nameText.text));
        Run("scene MainMenu");
        var player = DataSaveMgr.Instance.playerData;
        Assert.Equal(Assets.Levels[0].levelRewardCoin, player.coin);
        Assert.Contains("咔咔", player.roleList);
        // Finishing level 0 records it and leaves levels 0 and 1 unlocked.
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

    [Fact]
    public void IAmZombiePlacesGearedZombiesOnTheRightHalfAndTheBoundaryRemovesThem()
    {
        Fight(5);
        // Level 5 begins with three placed team1 units, one on tile (1, 1), and shows 红线小.
        Assert.Equal(3, Team("team1").Count(r => r.GetComponent<RoleCo>().isPlaced));
        Assert.True(GridMgr.instance.GetGridByGridPos(new Vector2(1, 1)).haveRole);
        Assert.True(Find("Grid/红线小").activeSelf);
        Choose();
        Assert.Equal(new[] { "无", "普通帽子", "路障帽子" }, Find<Dropdown>("Canvas/帽子").options.Select(o => o.text));
        Run("pick Canvas/帽子 2");
        // Picking option 2 (路障帽子) lists the costs 50 and 25 under 信息/花费.
        Assert.Equal(new[] { "50", "25" }, Find("Canvas/帽子/信息/花费").transform.Cast<Transform>().Select(t => t.Find("花费数值").GetComponent<TMPro.TMP_Text>().text));
        // Column 3 is refused and column 7 accepted; with the hat, the stock ends at 400 food and
        // 175 wood, and the zombie has 100 armor.
        Run("drag " + HandCard("僵尸") + " " + Tile(3, 4));
        Assert.Empty(Team("team2"));
        Run("drag " + HandCard("僵尸") + " " + Tile(7, 4), "wait 0.5");
        var zombie = Assert.Single(Team("team2"));
        Assert.Equal("路障帽子", zombie.GetComponent<RoleCo>().roleWeaponCo.roleWeaponList.Single().name);
        Assert.Equal(100, zombie.GetComponent<RoleCo>().roleAbCo.roleAb.armor);
        Assert.Equal((400f, 175f), (Stock(SimResType.食物), Stock(SimResType.木头)));
        // At double speed, 9 s carries the zombie to the boundary, which removes it without ending
        // the game.
        Run("click Canvas/速度", "wait 9");
        Assert.False(zombie);
        Assert.False(GameMgr.instance.isGameEnd);

        SetStock(SimResType.食物, 60); // the zombie (50) and the cone (50) each fit, not both
        Run("drag " + HandCard("僵尸") + " " + Tile(7, 4), "wait 0.5");
        // 60 - 50 = 10 food left shows that only the zombie was paid for, and it carries no
        // weapon.
        Assert.Empty(Assert.Single(Team("team2")).GetComponent<RoleCo>().roleWeaponCo.roleWeaponList);
        Assert.Equal(10, Stock(SimResType.食物));
        NoErrors();
    }

    [Fact]
    public void MapModesShowOrHideTheExtraRowsAndTheSimPart()
    {
        Fight(1);
        Assert.True(Find("Grid/行6").activeSelf);
        // Level 1 shows 行6 with 7 × 12 = 84 tiles and hides Sim; level 0 hides 行6 with 5 × 11 = 55
        // tiles; level 2 shows Sim and hides 行5.
        Assert.Equal(7 * 12, GridMgr.instance.GridList.Count);
        Assert.False(Find("Sim").activeSelf);
        Fight(0);
        Assert.False(Find("Grid/行6").activeSelf);
        Assert.Equal(5 * 11, GridMgr.instance.GridList.Count);
        Fight(2);
        Assert.True(Find("Sim").activeSelf);
        Assert.False(Find("Grid/行5").activeSelf);
    }

    [Fact]
    public void TheShovelRemovesAPlacedUnitAndNothingElse()
    {
        Fight(0);
        Choose("兔兔豌豆射手");
        // The shovel dropped on empty tile (2, 1) removes nothing and leaves no held property;
        // dropped on (1, 1), it removes the unit and frees the tile.
        Run("drag " + HandCard("兔兔豌豆射手") + " " + Tile(1, 1), "wait 0.5", "drag Canvas/铲子 " + Tile(2, 1), "wait 0.1");
        Assert.Single(Team("team1"));
        Assert.True(PropertyMgr.Instance._property == null);
        Run("drag Canvas/铲子 " + Tile(1, 1), "wait 0.1");
        Assert.Empty(Team("team1"));
        Assert.False(GridMgr.instance.GetGridByGridPos(new Vector2(1, 1)).haveRole);
        NoErrors();
    }

    [Fact]
    public void SunGuardPickupsFlyIntoTheStock()
    {
        Fight(0, "向日葵守护者");
        Choose("向日葵守护者");
        Run("drag " + HandCard("向日葵守护者") + " " + Tile(1, 1), "wait 5.6");
        Assert.Equal(51, Find(HandCard("向日葵守护者")).GetComponent<RoleCardCo>().roleAbConf.resCostList.First(r => r.simResType == SimResType.食物).resNum);
        // The pickup appears under Temp/资源 and is gone within 1 s, adding between 1 and 25 food.
        float food = Stock(SimResType.食物);
        var pickup = Find("Temp/资源");
        Assert.True(pickup.activeSelf);
        Run("wait 1");
        Assert.False(pickup.activeSelf);
        Assert.InRange(Stock(SimResType.食物) - food, 1, 25);
        NoErrors();
    }

    [Fact]
    public void SpeedButtonCyclesAndPauseFreezesAnimatorsWavesAndCooldowns()
    {
        Fight(0);
        Choose("兔兔豌豆射手");
        Run("drag " + HandCard("兔兔豌豆射手") + " " + Tile(1, 1), "click Canvas/速度");
        // One click gives gameSpeed 2 with Time.timeScale 3; the next pauses, freezing the
        // animator, EnemyMgr.time and the card cooldown; the third returns to speed 1.
        Assert.Equal((2f, 3f), (GameMgr.instance.gameSpeed, Time.timeScale));
        Assert.True(Find("Canvas/速度/加速").activeSelf);
        Run("click Canvas/速度");
        Assert.True(GameMgr.instance.isGamePaused);
        Assert.True(Find("Canvas/速度/暂停").activeSelf);
        var anim = Find<Animator>("Roles/兔兔豌豆射手/role/player");
        float time = EnemyMgr.Instance.time, cd = Find<CardCo>(HandCard("兔兔豌豆射手")).cd;
        Run("wait 2");
        Assert.Equal(0, anim.speed);
        Assert.Equal(time, EnemyMgr.Instance.time);
        Assert.Equal(cd, Find<CardCo>(HandCard("兔兔豌豆射手")).cd);
        Run("click Canvas/速度", "wait 1");
        Assert.Equal((1f, 1f), (GameMgr.instance.gameSpeed, anim.speed));
        Assert.False(GameMgr.instance.isGamePaused);
        Assert.True(EnemyMgr.Instance.time > time);
        NoErrors();
    }

    [Fact]
    public void PausingAgainKeepsTheEffectsItPausedAndResumePlaysThem()
    {
        Fight(5);
        Choose();
        Run("drag " + HandCard("僵尸") + " " + Tile(6, 0));
        ParticleSystem[] playing = { };
        for (int i = 0; i < 40 && playing.Length == 0; i++)
        {
            Run("wait 0.1");
            playing = Object.FindObjectsOfType<ParticleSystem>().Where(p => p.isPlaying).ToArray();
        }
        Assert.NotEmpty(playing);
        // Double speed, then pause, which stops the effects that were playing; resuming must play
        // them again even after the shovel drag.
        Run("click Canvas/速度", "click Canvas/速度");
        Assert.All(playing, p => Assert.False(p.isPlaying));
        Run("drag Canvas/铲子 " + Tile(1, 1), "wait 0.1"); // the shovel re-judges the pause
        Run("click Canvas/速度");
        Assert.All(playing, p => Assert.True(p.isPlaying));
        NoErrors();
    }

    [Fact]
    public void CameraTweensToTheBigViewAndPansWithKeysAndJoystick()
    {
        Fight(1);
        Choose();
        var cam = Camera.main;
        Run("click Canvas/视角", "wait 0.2");
        // Midway through the tween the size lies between 7 and 11; it ends at 11 with the joystick
        // shown, and keys and the joystick axis pan the camera; the second click returns it to 7.
        Assert.InRange(cam.orthographicSize, 7.1f, 10.9f);
        Run("wait 0.5");
        Assert.Equal(11, cam.orthographicSize, 3);
        Assert.True(Find("Canvas/摇杆").activeSelf);
        float x = cam.transform.position.x;
        Run("axis Horizontal 1", "wait 0.3");
        Assert.True(cam.transform.position.x > x + 1);
        Run("axis Horizontal 0", "axis JoystickVertical -1", "wait 0.3");
        Assert.True(cam.transform.position.y < -5);
        Run("axis JoystickVertical 0", "click Canvas/视角", "wait 0.6");
        Assert.Equal(7, cam.orthographicSize, 3);
        NoErrors();
    }

    [Fact]
    public void SoundsPlayOnPooledPlayersThatPauseWithTheGame()
    {
        Fight(0);
        Choose("兔兔豌豆射手");
        // Pausing right after placing keeps the place sound's pooled player active but silent;
        // after resuming and 1 s it is deactivated, and the next sound reuses one of the same
        // players.
        Run("drag " + HandCard("兔兔豌豆射手") + " " + Tile(1, 1), "click Canvas/速度", "click Canvas/速度");
        var players = All<AudioCo>("Temp");
        var place = players.Single(p => p.audioSource.clip.name == "放置角色");
        Assert.True(place.gameObject.activeSelf);
        Assert.False(place.audioSource.isPlaying);
        Run("wait 1");
        Assert.True(place.gameObject.activeSelf);
        Run("click Canvas/速度", "wait 1");
        Assert.False(place.gameObject.activeSelf);
        AudioMgr.Instance.PlayAudio(AudioType.爆炸);
        Assert.Contains(All<AudioCo>("Temp").Single(p => p.gameObject.activeSelf), players);
        NoErrors();
    }

    /// <summary>Places 咔咔 a few tiles in front of the first enemy of level 0 and waits for its theft.</summary>
    RoleDropCardCo StealAnEnemy()
    {
        Fight(0, "咔咔");
        Choose("咔咔");
        Run("click Canvas/速度", "wait 2");
        var enemy = Team("team2").First();
        // Rows are 2 units apart with row 0 at y = 4, so y = 0 gives row 2 and y = -4 gives row 4.
        int row = (int)System.Math.Round((4 - enemy.transform.position.y) / 2);
        Run("drag " + HandCard("咔咔") + " " + Tile(2, row));
        // Waits up to 600 × 0.1 = 60 s for a RoleDropCardCo to appear under Temp.
        for (int i = 0; i < 600 && All<RoleDropCardCo>("Temp").Count == 0; i++) Run("wait 0.1");
        // From double speed, the two clicks go to pause and then back to speed 1.
        Run("click Canvas/速度", "click Canvas/速度", "wait 0.2");
        Assert.False(enemy);
        return All<RoleDropCardCo>("Temp").Single();
    }

    [Fact]
    public void StolenCardBlinksThenExpires()
    {
        var card = StealAnEnemy();
        Assert.Equal("低阶史莱姆", card.roleAbConf.roleName);
        Assert.True(card.gameObject.activeSelf);
        Run("wait 9.5");
        // By 9.5 s the card's CanvasGroup is tweening; 3 s later the card is inactive.
        Assert.True(DG.Tweening.DOTween.IsTweening(card.GetComponent<CanvasGroup>()));
        Run("wait 3");
        Assert.False(card.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void StolenCardPlacesItsUnitForFree()
    {
        var card = StealAnEnemy();
        float food = Stock(SimResType.食物);
        // Dragging the stolen card onto tile (1, 4) places a team1 低阶史莱姆 without changing the food
        // and uses up the card.
        Run("wait 1", "drag Temp/RoleDropCard " + Tile(1, 4), "wait 0.5");
        var slime = Assert.Single(Team("team1"), r => r.name == "低阶史莱姆").GetComponent<RoleCo>();
        Assert.True(slime.isPlaced);
        Assert.Equal(food, Stock(SimResType.食物));
        Assert.False(card.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void InScaredyDreamFriendlyShotsMakeShootersFireInsteadOfAiming()
    {
        Fight(4, "胆小蘑菇头");
        Choose("胆小蘑菇头");
        Run("drag " + HandCard("兔兔豌豆射手") + " " + Tile(4, 1), "wait 3", "wait 0.1");
        var shooter = Team("team1").Single().GetComponent<RoleCo>();
        Run("wait 3");
        // Before 胆小蘑菇头 is placed the shooter fires nothing; afterwards, within 10 s, it fires a
        // bullet marked is360 while its own hp stays full.
        Assert.DoesNotContain(All<BulletCo>("Temp"), b => b.damage.attacker == shooter.gameObject);
        Run("drag " + HandCard("胆小蘑菇头") + " " + Tile(1, 1));
        for (int i = 0; i < 100 && !All<BulletCo>("Temp").Any(b => b.damage.attacker == shooter.gameObject); i++) Run("wait 0.1");
        var forced = All<BulletCo>("Temp").First(b => b.damage.attacker == shooter.gameObject);
        Assert.Contains(SkillAimDisType.is360, forced.skillAimDisTypeList);
        Assert.Equal(shooter.roleAbCo.roleAb.hpMax, shooter.roleAbCo.roleAb.hp);
        NoErrors();
    }
}
