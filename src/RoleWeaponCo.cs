/*
 * Manages the weapons a role carries in its body slots and keeps body parts and weapons drawn in a
 * fixed relative order. Start resets the spawned-weapon list, starts equipping each configured
 * starting weapon and sorts once; Update re-sorts every frame while the role is placed. Equipping
 * runs as a coroutine one frame later: it instantiates the weapon prefab under its slot, links
 * weapon, slot and owner to one another, then notifies roleCo. WeaponAttack and
 * JudgeSpecialAimWeapon look only at the hand1 slot.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using static RoleAbCo;

public class RoleWeaponCo : MonoBehaviour
{
    public RoleCo roleCo;
    /// <summary>
    /// Entries are looked up by bodyName or bodyGo; when several match, the first one wins.
    /// </summary>
    [SerializeField] public List<RoleWeaponBody> roleWeaponBodyList;
    /// <summary>
    /// Order matters: the entry at index i draws i above the role's main mesh, so later entries
    /// cover earlier ones.
    /// </summary>
    [SerializeField] public List<GameObject> roleBodySortList;
    /// <summary>
    /// Filled by the equip coroutine and pruned by WeaponCo.DropWeapon.
    /// </summary>
    [SerializeField] public List<GameObject> roleWeaponList;
    [SerializeField] public List<LevelRoleWeapon> initWeaponList;

    // Start is called before the first frame update
    private void Start()
    {
        // Replaces any inspector-set list before the equip coroutines add to it.
        roleWeaponList = new List<GameObject>();
        InitEquipWeapon();
        // Starting weapons are not attached yet, because their coroutines wait a frame, so this
        // first pass sorts only body parts and the main mesh.
        SetBodySort();
    }

    // Update is called once per frame
    private void Update()
    {
        if (roleCo.isPlaced)
        {
            SetBodySort();
        }

        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGamePaused && !GameMgr.instance.isGameEnd &&
            !roleCo.roleAbCo.isDead && roleCo.isPlaced)
        {
        }
    }

    public void SetBodySort()
    {
        // While bodyBreaking is set, every order stays as it was.
        if (roleCo.roleSkillCo.bodyBreaking)
        {
            return;
        }

        // The main mesh takes its base order from the role's world position, and every other part
        // is offset from it.
        roleCo.rolePlayer.GetComponent<MeshRenderer>().sortingOrder = ChangeSort(roleCo.rolePlayer.transform.position.x,
            roleCo.rolePlayer.transform.position.y);
        for (int i = 0; i < roleBodySortList.Count; i++)
        {
            // Each entry takes one of three paths. A Spine parts renderer gets base + i. A slot
            // holding a weapon whose object has a MeshRenderer gets it on that mesh. Any other
            // slot holding a weapon gets it on the weapon's SpriteRenderer. Entries matching none
            // of these are left alone. With base -1100, index 3 gets -1097.
            if (roleBodySortList[i].GetComponent<SkeletonPartsRenderer>())
            {
                roleBodySortList[i].GetComponent<SkeletonPartsRenderer>().MeshRenderer.sortingOrder =
                    roleCo.rolePlayer.GetComponent<MeshRenderer>().sortingOrder + i;
            }
            else if (roleWeaponBodyList.Any(rwb =>
                         rwb.bodyGo == roleBodySortList[i] && rwb.hasWeapon &&
                         rwb.weaponGo.GetComponent<WeaponCo>().weapon.GetComponent<MeshRenderer>()))
            {
                roleWeaponBodyList.FirstOrDefault(rwb => rwb.bodyGo == roleBodySortList[i])
                        .weaponGo.GetComponent<WeaponCo>().weapon.GetComponent<MeshRenderer>().sortingOrder =
                    roleCo.rolePlayer.GetComponent<MeshRenderer>().sortingOrder + i;
            }
            else if (roleWeaponBodyList.Any(rwb =>
                         rwb.bodyGo == roleBodySortList[i] && rwb.hasWeapon &&
                         !rwb.weaponGo.GetComponent<WeaponCo>().weapon.GetComponent<MeshRenderer>()))
            {
                roleWeaponBodyList.FirstOrDefault(rwb => rwb.bodyGo == roleBodySortList[i])
                        .weaponGo.GetComponent<WeaponCo>().weapon.GetComponent<SpriteRenderer>().sortingOrder =
                    roleCo.rolePlayer.GetComponent<MeshRenderer>().sortingOrder + i;
            }
        }
    }

    /// <summary>
    /// Lower and further-left positions draw in front, with y weighted five times x: at (1, 2) the
    /// order is -1100.
    /// </summary>
    public int ChangeSort(float x, float y)
    {
        // Roles listing RoleSpecialType.平台 draw 90 orders lower, so at (1, 2) they get -1190.
        if (roleCo.roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.平台))
        {
            return (int)(-(y * 500f) - (x * 100f)) - 90;
        }
        else
        {
            return (int)(-(y * 500f) - (x * 100f));
        }
    }

    public int ChangeSortOnlyY(float x, float y)
    {
        // x is ignored: at y = 2 the order is -1000.
        return (int)(-(y * 500f));
    }

    public void InitEquipWeapon()
    {
        // Each call only starts a coroutine, so starting weapons attach a frame after Start rather
        // than during it.
        for (var i = 0; i < initWeaponList.Count; i++)
        {
            EquipWeapon(initWeaponList[i].weaponConf);
        }
    }

    public void EquipWeapon(WeaponConf weaponConf)
    {
        StartCoroutine(EquipWeaponIE(weaponConf));
    }

    IEnumerator EquipWeaponIE(WeaponConf weaponConf)
    {
        // The one-frame wait means nothing is attached yet when EquipWeapon returns.
        yield return null;
        // A null conf is ignored once the wait ends.
        if (weaponConf != null)
        {
            RoleWeaponBodyEnum bodySlotName = weaponConf.weapon.weaponBody;
            if (roleWeaponBodyList.Any(rwb => rwb.bodyName == bodySlotName))
            {
                RoleWeaponBody roleWeaponBody =
                    roleWeaponBodyList.FirstOrDefault(rwb => rwb.bodyName == bodySlotName);
                // A slot that already holds a weapon is not replaced, and the request is dropped.
                if (roleWeaponBody != null && roleWeaponBody.hasWeapon == false)
                {
                    var body = roleWeaponBody.bodyGo;
                    // Spawned at the slot's position with the role's local rotation, as a child of
                    // the slot so it follows that body part.
                    var weaponGo = Instantiate(GameResMgr.Instance.WeaponPrefabList(weaponConf.weapon.weaponName),
                        body.transform.position, roleCo.roleRole.transform.localRotation, body.transform);
                    // Only the z angle is forced to -90; x and y keep the values from
                    // instantiation.
                    weaponGo.transform.localEulerAngles = new Vector3(weaponGo.transform.localEulerAngles.x,
                        weaponGo.transform.localEulerAngles.y, -90);
                    // owner, the slot's weaponGo and hasWeapon, and the weapon's roleWeaponBody
                    // form a two-way link that WeaponCo.DropWeapon undoes.
                    weaponGo.GetComponent<WeaponCo>().owner = this.gameObject;
                    roleWeaponBody.weaponGo = weaponGo;
                    roleWeaponBody.hasWeapon = true;
                    weaponGo.GetComponent<WeaponCo>().roleWeaponBody = roleWeaponBody;
                    weaponGo.name = weaponConf.weapon.weaponName;
                    roleWeaponList.Add(weaponGo);
                    // roleCo is notified last, once the slot already reports hasWeapon and
                    // weaponGo.
                    roleCo.EquipWeapon(roleWeaponBody);
                }
            }
        }
    }

    public void WeaponAttack()
    {
        // Only the hand1 slot attacks; an empty or missing hand1 makes this do nothing.
        RoleWeaponBody roleWeaponBody = roleWeaponBodyList.FirstOrDefault(_body => _body.bodyName == RoleWeaponBodyEnum.hand1);
        if (roleWeaponBody != null && roleWeaponBody.hasWeapon)
        {
            roleWeaponBodyList.FirstOrDefault(_body => _body.bodyName == RoleWeaponBodyEnum.hand1).weaponGo
                .GetComponent<WeaponCo>().WeaponAttack();
        }
    }

    public bool JudgeSpecialAimWeapon(WeaponType weaponType)
    {
        // True only when hand1 holds a weapon whose configured type equals weaponType; false for
        // an empty or missing slot.
        RoleWeaponBody roleWeaponBody = roleWeaponBodyList.FirstOrDefault(_body => _body.bodyName == RoleWeaponBodyEnum.hand1);
        if (roleWeaponBody != null && roleWeaponBody.hasWeapon &&
            roleWeaponBody.weaponGo.GetComponent<WeaponCo>().weaponConf.weapon.weaponType == weaponType)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Only hand1 weapons change skills. A new Skill built from weaponSkill replaces
    /// skillList[index1] for a 近战 weapon or skillList[index2] for a 远程 one; other types and slots
    /// leave the list unchanged. The index used must be within skillList.
    /// </summary>
    public void EquipWeaponChangeSkill(RoleWeaponBody roleWeaponBody, int index1, int index2)
    {
        if (roleWeaponBody.bodyName == RoleWeaponBodyEnum.hand1)
        {
            Skill newSkill = new Skill(roleWeaponBody.weaponGo.GetComponent<WeaponCo>().weaponConf.weapon.weaponSkill);
            if (roleWeaponBody.weaponGo.GetComponent<WeaponCo>().weaponConf.weapon.weaponType == WeaponType.近战)
            {
                roleCo.roleSkillCo.skillList[index1] = newSkill;
            } else if (roleWeaponBody.weaponGo.GetComponent<WeaponCo>().weaponConf.weapon.weaponType == WeaponType.远程)
            {
                roleCo.roleSkillCo.skillList[index2] = newSkill;
            }
        }
    }
}
