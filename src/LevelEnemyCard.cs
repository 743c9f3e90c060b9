using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡编辑器中一波里的一种敌人：角色、数量与武器
/// </summary>
public class LevelEnemyCard : MonoBehaviour
{
    [SerializeField] public LevelWaveRole_String levelWaveRole_String;
    [SerializeField] public Text roleNameText;
    [SerializeField] public MultiSelectDropdownTest roleDrop;
    [SerializeField] public InputField roleNumText;
    [SerializeField] public GameObject weaponContent;
    [SerializeField] public GameObject levelWeaponCard;
    [SerializeField] public List<GameObject> weaponGoList;

    [SerializeField] public GameObject ownerWave;

    /// <summary>
    /// Public because the wave card calls it by hand before Unity does; both calls fill the role
    /// dropdown (one choice) and the count field from the data.
    /// </summary>
    public void Start()
    {
        List<string> roleOption = new List<string>();
        for (int i = 0; i < LevelDIYMgr.Instance.roleAbConfList.Count; i++)
        {
            roleOption.Add(LevelDIYMgr.Instance.roleAbConfList[i].roleName);
        }
        roleDrop.optionList = roleOption;
        roleDrop.multiSelectDropdownToggle.maxNum = 1;
        roleDrop.SetData();
        if (levelWaveRole_String.roleAb != "")
        {
            if (roleDrop.optionList.Contains(levelWaveRole_String.roleAb) && !roleDrop.resultList.Contains(levelWaveRole_String.roleAb))
            {
                roleDrop.resultList.Add(levelWaveRole_String.roleAb);
            }
            roleDrop.multiSelectDropdown.captionText.text = string.Join(",", roleDrop.resultList);
        }
        roleNumText.text = levelWaveRole_String.roleNum.ToString();
    }

    void Update()
    {
        if (roleDrop.resultList.Count > 0)
        {
            roleNameText.text = roleDrop.resultList[0];
            levelWaveRole_String.roleAb = roleDrop.resultList[0];
        }
        levelWaveRole_String.roleNum = (int.TryParse(roleNumText.text, out int _num) ? _num : 0);
    }

    /// <summary>
    /// Adds a weapon card under this enemy and links its data into the enemy's weapon list.
    /// </summary>
    public void AddWeapon()
    {
        GameObject newWeapon = Instantiate(levelWeaponCard);
        newWeapon.transform.SetParent(weaponContent.transform);
        newWeapon.transform.localScale = new Vector3(1f, 1f, 1f);
        newWeapon.GetComponent<LevelWeaponCard>().ownerRole = gameObject;
        weaponGoList.Add(newWeapon);
        levelWaveRole_String.weaponList.Add(newWeapon.GetComponent<LevelWeaponCard>().levelRoleWeapon_String);
    }

    /// <summary>
    /// Removes this enemy from its wave's lists and destroys the card.
    /// </summary>
    public void DeleteRole()
    {
        LevelWaveCard levelWaveCard = ownerWave.GetComponent<LevelWaveCard>();
        if (levelWaveCard.roleGoList.Contains(this.gameObject))
        {
            levelWaveCard.roleGoList.Remove(this.gameObject);
            levelWaveCard.levelWave_String.waveRoleList.Remove(levelWaveRole_String);
            Destroy(this.gameObject);
        }
    }
}
