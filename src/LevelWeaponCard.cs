/*
 * Editor row for one weapon entry of a role. Start fills a single-choice weapon dropdown with the
 * weapon names from LevelDIYMgr and a single-choice body dropdown with the names of its body list.
 * It preselects the record's saved values and shows the equip chance. Each frame, Update copies
 * the first selection of each dropdown and the parsed chance back into the shared
 * LevelRoleWeapon_String. DeleteWeapon removes both the row and its record from the owning
 * LevelEnemyCard.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelWeaponCard : MonoBehaviour
{
    [SerializeField] public LevelRoleWeapon_String levelRoleWeapon_String;
    [SerializeField] public Text weaponNameText;
    [SerializeField] public MultiSelectDropdownTest weaponDrop;
    [SerializeField] public MultiSelectDropdownTest bodyDrop;
    [SerializeField] public InputField equipWeaponChanceText;

    [SerializeField] public GameObject ownerRole;

    public void Start()
    {
        List<string> resultOption = new List<string>();
        for (var i = 0; i < LevelDIYMgr.Instance.weaponConfList.Count; i++)
        {
            resultOption.Add(LevelDIYMgr.Instance.weaponConfList[i].weapon.weaponName);

        }
        weaponDrop.optionList = resultOption;
        // maxNum 1 makes the toggles refuse a second pick, so resultList[0] is the only choice
        // Update needs to read.
        weaponDrop.multiSelectDropdownToggle.maxNum = 1;
        weaponDrop.SetData();
        // A saved name that is no longer among the options is not selected, but the caption is
        // still rewritten from the current result list.
        if (levelRoleWeapon_String.weaponConf != "")
        {
            if (weaponDrop.optionList.Contains(levelRoleWeapon_String.weaponConf) && !weaponDrop.resultList.Contains(levelRoleWeapon_String.weaponConf))
            {
                weaponDrop.resultList.Add(levelRoleWeapon_String.weaponConf);
            }
            weaponDrop.multiSelectDropdown.captionText.text = string.Join(",", weaponDrop.resultList);
        }


        List<string> bodyAndHatOption = new List<string>();
        for (int i = 0; i < LevelDIYMgr.Instance.roleBodyList.Count; i++)
        {
            // Body options are the ToString names of the roleBodyList entries, which is also the
            // form weaponBody stores.
            bodyAndHatOption.Add(LevelDIYMgr.Instance.roleBodyList[i].ToString());
        }

        bodyDrop.optionList = bodyAndHatOption;
        bodyDrop.multiSelectDropdownToggle.maxNum = 1;
        bodyDrop.SetData();
        if (levelRoleWeapon_String.weaponBody != "")
        {
            if (bodyDrop.optionList.Contains(levelRoleWeapon_String.weaponBody) && !bodyDrop.resultList.Contains(levelRoleWeapon_String.weaponBody))
            {
                bodyDrop.resultList.Add(levelRoleWeapon_String.weaponBody);
            }
            bodyDrop.multiSelectDropdown.captionText.text = string.Join(",", bodyDrop.resultList);
        }

        equipWeaponChanceText.text = levelRoleWeapon_String.equipWeaponChance.ToString();
    }

    void Update()
    {
        // With nothing selected, the saved names are left untouched, so a loaded record keeps its
        // values until the user picks something.
        if (weaponDrop.resultList.Count > 0)
        {
            weaponNameText.text = weaponDrop.resultList[0];
            levelRoleWeapon_String.weaponConf = weaponDrop.resultList[0];
        }
        if (bodyDrop.resultList.Count > 0)
        {
            levelRoleWeapon_String.weaponBody = bodyDrop.resultList[0];
        }
        // An empty chance field, or text that is not yet a number such as a lone minus, counts as
        // 0; other text is parsed as a number.
        levelRoleWeapon_String.equipWeaponChance = (float.TryParse(equipWeaponChanceText.text, out float _chance) ? _chance : 0);
    }
    public void DeleteWeapon()
    {
        // Acts only if the owning role card still lists this row.
        if (ownerRole.GetComponent<LevelEnemyCard>().weaponGoList.Contains(this.gameObject))
        {
            ownerRole.GetComponent<LevelEnemyCard>().weaponGoList.Remove(this.gameObject);
            ownerRole.GetComponent<LevelEnemyCard>().levelWaveRole_String.weaponList.Remove(levelRoleWeapon_String);

            Destroy(this.gameObject);
        }
    }
}
