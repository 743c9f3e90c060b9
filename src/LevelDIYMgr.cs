using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡编辑器：波数列表与编辑用的选项
/// </summary>
public class LevelDIYMgr : MonoBehaviour
{
    public static LevelDIYMgr Instance;

    public List<LevelWave_String> waveList;
    public List<GameObject> levelWaveCardGoList;

    #region ==选项==
    public List<RoleAbConf> roleAbConfList;
    public List<WeaponConf> weaponConfList;
    public List<RoleWeaponBodyEnum> roleBodyList;
    #endregion

    public GameObject waveContent;
    public GameObject levelWaveCard;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 添加波数：the card's data object joins waveList, so edits on the card change the level data.
    /// </summary>
    public void AddWave()
    {
        GameObject newWave = Instantiate(levelWaveCard);
        newWave.transform.SetParent(waveContent.transform);
        newWave.transform.localScale = new Vector3(1f, 1f, 1f);
        levelWaveCardGoList.Add(newWave);
        waveList.Add(newWave.GetComponent<LevelWaveCard>().levelWave_String);
    }
}
