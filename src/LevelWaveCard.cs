/*
 * Serializable string-keyed records describe a custom level: waves with their time and roles, each
 * role's count and weapon choices, plus resources and grid placements. LevelWaveCard is the editor
 * row for one wave. Every frame it takes its index in LevelDIYMgr.waveList as waveId and reads
 * waveTime from the input field. AddRole creates a role card and appends that card's record to
 * this wave's role list, so the card and the wave share one record object. DeleteWave removes both
 * the card and the wave record from LevelDIYMgr.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SimRes_String
{
    [SerializeField] public string simResType;
    [SerializeField] public float resNum;

    public SimRes_String()
    {
    }

    public SimRes_String(string simResType, float resNum)
    {
        this.simResType = simResType;
        this.resNum = resNum;
    }
}
[System.Serializable]
public class RoleAndGrid_String
{
    [SerializeField] public string roleAbConf;
    [SerializeField] public List<Vector2> gridPosList;
}
[System.Serializable]
public class GridTypeAndGrid_String
{
    [SerializeField] public string gridConf;
    [SerializeField] public List<Vector2> gridPosList;
}
[System.Serializable]
public class LevelWave_String
{
    [SerializeField] public int waveId;
    [SerializeField] public int waveTime;
    [SerializeField] public List<LevelWaveRole_String> waveRoleList;
}
[System.Serializable]
public class LevelWaveRole_String
{
    [SerializeField] public string roleAb;
    [SerializeField] public int roleNum;
    [SerializeField] public List<LevelRoleWeapon_String> weaponList;
}
[System.Serializable]
public class LevelRoleWeapon_String
{
    [SerializeField] public string weaponConf;
    [SerializeField] public string weaponBody;
    [SerializeField] public float equipWeaponChance;
}
public class LevelWaveCard : MonoBehaviour
{
    [SerializeField] public LevelWave_String levelWave_String;
    [SerializeField] public Text levelNameText;
    [SerializeField] public InputField levelTimeText;
    [SerializeField] public GameObject roleContent;
    [SerializeField] public GameObject levelRoleCard;
    [SerializeField] public List<GameObject> roleGoList;

    public void Start()
    {
        roleGoList = new List<GameObject>();
        levelTimeText.text = levelWave_String.waveTime.ToString();
    }
    void Update()
    {
        // FindIndex compares by reference; a wave missing from the list gets -1 and is shown as
        // 波数-1.
        levelWave_String.waveId = LevelDIYMgr.Instance.waveList.FindIndex(_wave => _wave == levelWave_String);
        levelNameText.text = "波数" + levelWave_String.waveId.ToString();
        // An empty time field, or text that is not a whole number that fits, counts as 0; any other
        // text is parsed each frame, so the field is the source of truth for waveTime.
        levelWave_String.waveTime = (int.TryParse(levelTimeText.text, out int _time) ? _time : 0);
    }

    public void AddRole()
    {
        GameObject newRole = Instantiate(levelRoleCard);
        newRole.transform.SetParent(roleContent.transform);
        newRole.transform.localScale = new Vector3(1f, 1f, 1f);
        newRole.GetComponent<LevelEnemyCard>().ownerWave = gameObject;
        // Start is called by hand so that the role card, with its owner already set, has prepared
        // its record before the record is added below; Unity still calls Start on its own later.
        newRole.GetComponent<LevelEnemyCard>().Start();
        roleGoList.Add(newRole);
        levelWave_String.waveRoleList.Add(newRole.GetComponent<LevelEnemyCard>().levelWaveRole_String);
    }
    public void DeleteWave()
    {
        // Does nothing unless this card is registered in LevelDIYMgr.levelWaveCardGoList.
        if (LevelDIYMgr.Instance.levelWaveCardGoList.Contains(this.gameObject))
        {
            LevelDIYMgr.Instance.levelWaveCardGoList.Remove(this.gameObject);
            LevelDIYMgr.Instance.waveList.Remove(levelWave_String);
            Destroy(this.gameObject);
        }
    }
}
