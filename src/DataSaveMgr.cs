/*
 * Holds the player's progress in one PlayerData object and saves it with ES3 under the key
 * "player", in a file below Game/Player/. Awake publishes the instance through a static field.
 * Start names the file, writes default data only when no saved entry exists, and then loads that
 * entry into playerData. Each Add method merges new items into one list, skips items already
 * present, and saves the whole object at once, so it relies on Start having run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataSaveMgr : MonoBehaviour
{
    /// <summary>
    /// Static access point set in Awake, so other scripts can reach it only after this component
    /// has awakened; a second instance would replace the first.
    /// </summary>
    public static DataSaveMgr Instance;

    public PlayerData playerData;

    private string saveName;
    void Awake()
    {   
        Instance = this;
    }

    void Start()
    {   
        saveName = "Player_0.1.6.es3";
        // Saving before loading makes the key exist on a first run, so the load below finds data
        // then too.
        SavePlayerData();
        LoadPlayerData();
    }

    public void SavePlayerData()
    {
        if(!ES3.KeyExists("player", "Game/Player/" + saveName))
        {
            // Default new-player data: two roles, three buildings, one worker, no tools, zero
            // coins, and level 0 unlocked.
            PlayerData playerData = new PlayerData("player", new List<string>() {"低阶史莱姆", "兔兔豌豆射手"}, new List<string>(){"小树木", "小浆果丛", "小金矿"}, new List<string>(){"稻草工人"}, new List<string>(){}, 0, new List<int>(){0});
            // Stored under playerData.playerName, which is "player" here and matches the key
            // LoadPlayerData reads.
            ES3.Save<PlayerData>(playerData.playerName, playerData, "Game/Player/" + saveName);
        }
    }
    public void LoadPlayerData()
    {
        if(ES3.KeyExists("player", "Game/Player/" + saveName))
        {
            this.playerData = ES3.Load<PlayerData>("player", "Game/Player/" + saveName);
        }
    }

    public void AddPlayerCoin(int coin)
    {
        // Negative values subtract; for example, coin 10 with AddPlayerCoin(5) gives 15, and then
        // the whole object is saved.
        this.playerData.coin += coin;
        ES3.Save<PlayerData>(playerData.playerName, playerData, "Game/Player/" + saveName);
    }

    public void AddPlayerRole(List<RoleAbConf> roleAbConfList)
    {
        for(int i = 0; i < roleAbConfList.Count; i++)
        {
            // Contains is checked against the list as it grows, so a name repeated in the input is
            // added once; two configs named A add a single A.
            if(!this.playerData.roleList.Contains(roleAbConfList[i].roleName))
            {
                this.playerData.roleList.Add(roleAbConfList[i].roleName);
            }
        }
        // Saving happens once after the loop, even when nothing was added or the input list is
        // empty.
        ES3.Save<PlayerData>(playerData.playerName, playerData, "Game/Player/" + saveName);
    }

    public void AddPlayerBuild(List<SimBuildConf> simBuildConfList)
    {
        for(int i = 0; i < simBuildConfList.Count; i++)
        {
            // Buildings are stored by the name inside each config's simBuild.
            if(!this.playerData.buildList.Contains(simBuildConfList[i].simBuild.buildName))
            {
                this.playerData.buildList.Add(simBuildConfList[i].simBuild.buildName);
            }
        }
        ES3.Save<PlayerData>(playerData.playerName, playerData, "Game/Player/" + saveName);
    }

    public void AddPlayerWorker(List<SimRoleConf> simRoleConfList)
    {
        for(int i = 0; i < simRoleConfList.Count; i++)
        {
            // Workers are stored by the role name held in each config's simRoleAb.
            if(!this.playerData.simRoleList.Contains(simRoleConfList[i].simRoleAb.roleName))
            {
                this.playerData.simRoleList.Add(simRoleConfList[i].simRoleAb.roleName);
            }
        }
        ES3.Save<PlayerData>(playerData.playerName, playerData, "Game/Player/" + saveName);
    }

    public void AddPlayerTool(List<string> toolList)
    {
        for(int i = 0; i < toolList.Count; i++)
        {
            if(!this.playerData.toolList.Contains(toolList[i]))
            {
                this.playerData.toolList.Add(toolList[i]);
            }
        }
        ES3.Save<PlayerData>(playerData.playerName, playerData, "Game/Player/" + saveName);
    }
    public void AddPlayerFinishedLevel(List<int> levelList)
    {
        for(int i = 0; i < levelList.Count; i++)
        {
            // Level ids merge the same way; an existing [0] merged with [0, 2] becomes [0, 2].
            if(!this.playerData.finishedLevelIdList.Contains(levelList[i]))
            {
                this.playerData.finishedLevelIdList.Add(levelList[i]);
            }
        }
        ES3.Save<PlayerData>(playerData.playerName, playerData, "Game/Player/" + saveName);

    }

    public void AddPlayerUnlockLevel(List<int> levelList)
    {
        for(int i = 0; i < levelList.Count; i++)
        {
            if(!this.playerData.unlockLevelIdList.Contains(levelList[i]))
            {
                this.playerData.unlockLevelIdList.Add(levelList[i]);
            }
        }
        ES3.Save<PlayerData>(playerData.playerName, playerData, "Game/Player/" + saveName);

    }
}


[System.Serializable]
public class PlayerData
{
    [SerializeField]
    public string playerName;
    [SerializeField]
    public List<string> roleList;

    [SerializeField]
    public List<string> buildList;

    [SerializeField]
    public List<string> simRoleList;

    [SerializeField]
    public List<string> toolList;

    [SerializeField]
    public int coin;

    [SerializeField]
    public List<int> finishedLevelIdList = new List<int>();
    [SerializeField]
    public List<int> unlockLevelIdList = new List<int>(){ };

    public PlayerData() {}


    /// <summary>
    /// Each string list is copied into a new list, the unlock list is kept as the instance passed
    /// in, and finishedLevelIdList keeps its empty initializer.
    /// </summary>
    public PlayerData(string playerName, List<string> roleList, List<string> buildList, List<string> simRoleList, List<string> toolList, int coin, List<int> unlockLevelIdList)
    {
        this.playerName = playerName;
        
        this.roleList = new List<string>();
        for(int i = 0; i < roleList.Count; i++)
        {
            this.roleList.Add(roleList[i]);
        }
        this.buildList = new List<string>();
        for(int i = 0; i < buildList.Count; i++)
        {
            this.buildList.Add(buildList[i]);
        }
        this.simRoleList = new List<string>();
        for(int i = 0; i < simRoleList.Count; i++)
        {
            this.simRoleList.Add(simRoleList[i]);
        }
        this.toolList = new List<string>();
        for(int i = 0; i < toolList.Count; i++)
        {
            this.toolList.Add(toolList[i]);
        }
        this.coin = coin;
        this.unlockLevelIdList = unlockLevelIdList;
    }
}
