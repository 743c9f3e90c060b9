using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class HostTests : HostTest
{
    [Fact]
    public void EverySceneLoadsAndEveryPrefabInstantiates()
    {
        GameResMgr.LocalDataConf.levelConf = Assets.Levels[2];
        foreach (var scene in new[] { "MainMenu", "LevelChoose", "LevelDIY", "FightScene1" })
        {
            Run("scene " + scene, "wait 0.1");
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
        }
        // Weapons are made the way the game makes them: equipped on a role.
        foreach (var prefab in Resources.All.Select(a => a.Value).OfType<GameObject>().Where(p => !p.GetComponent<WeaponCo>()))
            Object.Instantiate(prefab);
        foreach (var weapon in Assets.Weapons.Values)
            Object.Instantiate(GameResMgr.Instance.RolePrefabList("僵尸")).GetComponent<RoleWeaponCo>().EquipWeapon(weapon);
        Run("wait 0.1");
        NoErrors();
    }

    [Fact]
    public void EveryLevelOpensTheFightThroughTheLevelChooseScreen()
    {
        Run("scene MainMenu");
        DataSaveMgr.Instance.AddPlayerUnlockLevel(Assets.Levels.Select(l => l.levelId).ToList());
        for (int i = 0; i < Assets.Levels.Count; i++)
        {
            Run("scene LevelChoose", "click Canvas/关卡列表/LevelCard(Clone)#" + i, "click Canvas/关卡详情/开始", "wait 0.2",
                "click Canvas/选人/开始战斗", "wait 1");
            Assert.Equal("FightScene1", SceneManager.GetActiveScene().name);
            Assert.Equal(i, EnemyMgr.Instance.levelConf.levelId);
            Assert.True(GameMgr.instance.isGameStarted);
        }
        NoErrors();
    }
}
