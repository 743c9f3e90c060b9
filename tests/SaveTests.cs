/*
 * Checks that the first MainMenu load writes default player data, and that coins, roles and
 * unlocked levels added through DataSaveMgr are read back by a new instance after a scene change.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class SaveTests : HostTest
{
    [Fact]
    public void FirstStartWritesDefaultPlayerAndRewardsAreReadBack()
    {
        Run("scene MainMenu");
        var save = DataSaveMgr.Instance;
        Assert.Equal(new[] { "低阶史莱姆", "兔兔豌豆射手" }, save.playerData.roleList);
        Assert.Equal(new[] { 0 }, save.playerData.unlockLevelIdList);

        save.AddPlayerCoin(30);
        save.AddPlayerRole(new List<RoleAbConf> { Assets.Roles["咔咔"] });
        save.AddPlayerUnlockLevel(new List<int> { 1 });

        // Only the reload through the new instance can show that the additions were saved.
        Run("scene LevelChoose");
        var loaded = DataSaveMgr.Instance.playerData;
        Assert.NotSame(save, DataSaveMgr.Instance);
        Assert.Equal(30, loaded.coin);
        Assert.Contains("咔咔", loaded.roleList);
        Assert.Equal(new[] { 0, 1 }, loaded.unlockLevelIdList);
        NoErrors();
    }
}
