/*
 * Root controller of a role. Awake finds the sibling components and child objects and points each
 * back at this RoleCo; Start initialises stats and, unless isPlace is set, runs Init at once. Init
 * marks the role placed, which is what lets RoleAbCo begin ticking. The virtual methods are empty
 * hooks whose defaults do nothing or return neutral values.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleCo : MonoBehaviour
{
    public GameObject rolePlayer;
    public GameObject roleRole;
    public RoleAbCo roleAbCo;
    public RoleMoveCo roleMoveCo;
    public RoleSkillCo roleSkillCo;
    public RoleSkillListCo roleSkillListCo;
    public RoleWeaponCo roleWeaponCo;
    public RoleUICo roleUICo;


    public Animator anim;
    public bool isPlace;

    public bool isPlaced;
    public bool canDieVoid;
    public virtual void Awake()
    {
        // Expects the model at child 0 → child 0 and its parent at child 0; the Animator on the
        // model is read in Start.
        this.rolePlayer = this.transform.GetChild(0).GetChild(0).gameObject;
        this.roleRole = this.transform.GetChild(0).gameObject;
        roleAbCo = GetComponent<RoleAbCo>();
        roleAbCo.roleCo = this;
        roleMoveCo = GetComponent<RoleMoveCo>();
        roleMoveCo.roleCo = this;
        roleSkillCo = GetComponent<RoleSkillCo>();
        roleSkillCo.roleCo = this;
        roleSkillListCo = GetComponent<RoleSkillListCo>();
        roleSkillListCo.roleCo = this;
        roleWeaponCo = GetComponent<RoleWeaponCo>();
        roleWeaponCo.roleCo = this;

        // Also expects a child named UI carrying RoleUICo.
        roleUICo = transform.Find("UI").GetComponent<RoleUICo>();
        roleUICo.roleCo = this;
    }
    public virtual void Start()
    {
        this.anim = this.rolePlayer.GetComponent<Animator>();
        // Stats are initialised for every role; with isPlace set, Init is left to whoever
        // completes placement.
        roleAbCo.Init();
        if(!isPlace )
            Init();
    }
    public virtual void Update()
    {
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGamePaused && !GameMgr.instance.isGameEnd && !roleAbCo.isDead)
        {
            if (isPlaced)
            {

            }
        }
    }
    /// <summary>
    /// 生成时初始化
    /// </summary>
    public void Init()
    {
        roleMoveCo.Init();
        // Plays the born animation before weapons and the battlecry hook run. isPlaced is set
        // before ReleaseBattlecry, so an override sees the role as placed.
        anim.Play("born");
        WeaponInit();
        isPlaced = true;
        ReleaseBattlecry();
    }
    public virtual void WeaponInit()
    {
       
    }
    public virtual bool JudgeSpecialAim(GameObject aim, int i)
    {
        return true;
    }

    /// <summary>
    /// 返回特定的方向释放（cd时间，，一次发生，，方向，，横坐标距离）
    /// </summary>
    public virtual List<(Vector3, Vector3, float)> ReturnAppointDirection(int i)
    {
        List<(Vector3, Vector3, float)> directionList = new List<(Vector3, Vector3, float)>();
        directionList.Add((Vector3.zero, Vector3.zero, 0f));
        return directionList;
    }


    public virtual void DieMustVoid()
    {

    }

    public virtual void EquipWeapon(RoleWeaponBody roleWeaponBody)
    {

    }

    public virtual void GetHurtVoid(Damage damage)
    {

    }
    public virtual void ReBornVoid()
    {

    }
    public virtual void ForceAttack()
    {

    }
    public virtual void ReleaseSkill(int i)
    {

    }
    public virtual void ReleaseVoid(int i)
    {

    }
    public virtual void ReleaseBattlecry()
    {

    }

    public virtual void BossMove()
    {

    }
}
