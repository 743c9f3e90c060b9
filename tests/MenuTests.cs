/*
 * Drives the main menu, the level choose screen and the level editor through Shell commands, then
 * checks the UI objects and the save lists held by DataSaveMgr.Instance. Each test loads a scene,
 * types click, type and wait commands as a player would, and asserts on the objects found by path.
 * Each test ends with NoErrors, so any logged line starting with Exception, Error or error fails
 * it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void MainMenuImageAppearsAfterAMinuteAndTenPressesUnlockOnce()
    {
        // 59 seconds leaves the image inactive; the next 3 bring the total to 62, past the minute,
        // and the image has begun to fade in.
        Run("scene MainMenu", "wait 59");
        Assert.False(Find("Canvas/隐藏图片").activeSelf);
        Run("wait 3");
        Assert.True(Find<CanvasGroup>("Canvas/隐藏图片").alpha > 0);

        // Nine presses leave the unlock list at level 0 alone; the tenth press unlocks ids 0
        // through Assets.Levels.Count, one more id than there are levels, and adds 咔咔 to the owned
        // roles.
        for (int i = 0; i < 9; i++) Run("click Canvas/隐藏图片");
        Assert.Equal(new[] { 0 }, DataSaveMgr.Instance.playerData.unlockLevelIdList);
        Run("click Canvas/隐藏图片");
        var unlocked = DataSaveMgr.Instance.playerData.unlockLevelIdList.ToList();
        Assert.Equal(Enumerable.Range(0, Assets.Levels.Count + 1), unlocked);
        Assert.Contains("咔咔", DataSaveMgr.Instance.playerData.roleList);
        int coin = DataSaveMgr.Instance.playerData.coin;

        // A further press, a wait and a reload of MainMenu must change neither the coin count nor
        // the unlock list, so the reward is given only once and survives the scene load.
        Run("click Canvas/隐藏图片", "wait 3", "scene MainMenu");
        Assert.Equal(coin, DataSaveMgr.Instance.playerData.coin);
        Assert.Equal(unlocked, DataSaveMgr.Instance.playerData.unlockLevelIdList);
        NoErrors();
    }

    [Fact]
    public void LevelCardsShowTheSaveAndOnlyUnlockedOnesOpenTheFight()
    {
        Run("scene MainMenu");
        // Writing the save before LevelChoose loads lets the cards read it: card 0 is finished,
        // card 1 is open, and card 2 stays masked.
        DataSaveMgr.Instance.AddPlayerFinishedLevel(new() { 0 });
        DataSaveMgr.Instance.AddPlayerUnlockLevel(new() { 1 });
        Run("scene LevelChoose", "wait 1");
        var cards = Find("Canvas/关卡列表").transform.Cast<Transform>().Select(t => t.GetComponent<LevelCardCo>()).ToList();
        Assert.Equal(Enumerable.Range(0, Assets.Levels.Count), cards.Select(c => c.levelConf.levelId));
        Assert.Equal(1, cards[0].GetComponent<CanvasGroup>().alpha);
        Assert.True(cards[0].finish.activeSelf);
        Assert.False(cards[1].finish.activeSelf || cards[1].mask.activeSelf);
        Assert.True(cards[2].mask.activeSelf);

        // "#2" picks the third clone with that name. Clicking the masked card must not open the
        // details panel; the open card does, and it sets LevelChooseMgr's levelConf.
        Run("click Canvas/关卡列表/LevelCard(Clone)#2");
        Assert.False(Find("Canvas/关卡详情").activeSelf);
        Run("click Canvas/关卡列表/LevelCard(Clone)#1");
        Assert.True(Find("Canvas/关卡详情").activeSelf);
        Assert.Equal(1, LevelChooseMgr.Instance.levelConf.levelId);

        // The wait lets FightScene1 load, and then EnemyMgr and the wave bar's name show the level
        // chosen on the card.
        Run("click Canvas/关卡详情/开始", "wait 0.1");
        Assert.Equal("FightScene1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(1, EnemyMgr.Instance.levelConf.levelId);
        Assert.Equal("关卡1 - 大地图", Find<Text>("Canvas/波数条/关卡名").text);
        NoErrors();
    }

    [Fact]
    public void LevelEditorAddsAndDeletesWavesEnemiesAndWeapons()
    {
        // Two waves are added and the edits go to the second (#1). Deleting wave #0 later must
        // renumber it to waveId 0, and only the first of the two weapons (the one without #1) is
        // left.
        const string wave = "Canvas/波数列表/LevelWaveCard(Clone)#1", enemy = wave + "/敌人列表/LevelEnemyCard(Clone)",
            weapon = enemy + "/武器列表/LevelWeaponCard(Clone)";
        Run("scene LevelDIY", "click Canvas/添加波数", "click Canvas/添加波数", "type " + wave + "/时间 30",
            "click " + wave + "/添加敌人", "click " + enemy + "/角色", "click " + enemy + "/角色/Dropdown List/Item 0: 僵尸",
            "type " + enemy + "/数量 3", "click " + enemy + "/添加武器", "click " + enemy + "/添加武器",
            "click " + weapon + "/武器", "click " + weapon + "/武器/Dropdown List/Item 1: 路障帽子",
            "click " + weapon + "/部位", "click " + weapon + "/部位/Dropdown List/Item 0: hat",
            "type " + weapon + "/概率 12.5", "click " + weapon + "#1/删除", "click Canvas/波数列表/LevelWaveCard(Clone)#0/删除", "wait 0.1");

        var waveData = Assert.Single(LevelDIYMgr.Instance.waveList);
        Assert.Equal(0, waveData.waveId);
        Assert.Equal(30, waveData.waveTime);
        var role = Assert.Single(waveData.waveRoleList);
        Assert.Equal(("僵尸", 3), (role.roleAb, role.roleNum));
        var gear = Assert.Single(role.weaponList);
        Assert.Equal(("路障帽子", "hat", 12.5f), (gear.weaponConf, gear.weaponBody, gear.equipWeaponChance));

        // The paths drop "#1" because a single wave, enemy and weapon remain.
        Run("type Canvas/波数列表/LevelWaveCard(Clone)/敌人列表/LevelEnemyCard(Clone)/武器列表/LevelWeaponCard(Clone)/概率 -", "wait 0.1"); // a minus typed first
        Assert.Equal(0, gear.equipWeaponChance);
        NoErrors();
        // waveData is the object taken before the delete, so the delete must act on that same
        // list.
        Run("click Canvas/波数列表/LevelWaveCard(Clone)/敌人列表/LevelEnemyCard(Clone)/删除");
        Assert.Empty(waveData.waveRoleList);
        NoErrors();
    }

    [Fact]
    public void MultiSelectDropdownPicksSelectsAllAndKeepsToMaxNum()
    {
        const string drop = "Canvas/多选下拉";
        // Picking one item gives a single-entry result, and the label shows it.
        Run("scene LevelDIY", "click " + drop, "click " + drop + "/Dropdown List/Item 2: 食物");
        var test = Find<MultiSelectDropdownTest>(drop);
        Assert.Equal(new[] { "食物" }, test.resultList);
        Assert.Equal("食物", Find<Text>(drop + "/Label").text);

        // Item 0 selects every option except itself.
        Run("click " + drop + "/Dropdown List/Item 0: 选择全部");
        Assert.Equal(test.optionList.Skip(1).OrderBy(x => x), test.resultList.OrderBy(x => x));
        // Clicking an item that is already selected removes it. The select-all toggle turns off,
        // and the label becomes the remaining results joined by commas.
        Run("click " + drop + "/Dropdown List/Item 3: 木头");
        Assert.DoesNotContain("木头", test.resultList);
        Assert.False(Find<Toggle>(drop + "/Dropdown List/Item 0: 选择全部").isOn);
        Assert.Equal(string.Join(",", test.resultList), Find<Text>(drop + "/Label").text);

        // Two clicks close and reopen the list; select-all pressed on and then off leaves the
        // result empty.
        Run("click " + drop, "click " + drop, "click " + drop + "/Dropdown List/Item 0: 选择全部", "click " + drop + "/Dropdown List/Item 0: 选择全部");
        Assert.Empty(test.resultList);
        // With maxNum at 2, the third pick is refused and its toggle stays off.
        test.multiSelectDropdownToggle.maxNum = 2;
        Run("click " + drop, "click " + drop);
        foreach (var item in new[] { "Item 1: 黄金", "Item 2: 食物", "Item 4: 石头" }) Run("click " + drop + "/Dropdown List/" + item);
        Assert.Equal(new[] { "黄金", "食物" }, test.resultList);
        Assert.False(Find<Toggle>(drop + "/Dropdown List/Item 4: 石头").isOn);
        NoErrors();
    }
}
