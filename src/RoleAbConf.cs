/*
 * Per-role configuration asset, created from the Conf/Role/RoleAbConf asset menu, plus the
 * RoleAbility stats block it embeds. RoleAbCo clones the asset at spawn, so runtime changes land
 * on copies rather than on the asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Conf/Role/RoleAbConf", menuName = "Conf/Role/RoleAbConf")]
public class RoleAbConf : ScriptableObject
{
    //名字
    [SerializeField]
    public string roleName;
    //ID
    [SerializeField]
    public string roleID;
    //是否禁用
    [SerializeField]
    public bool disable;
    //图片
    [SerializeField]
    public Sprite roleImg;
    //等级
    [SerializeField]
    public float lv;
    //角色类型
    [SerializeField]
    public List<RoleTypeType> roleTypeList;
    //多人游戏时选择权重
    [SerializeField]
    public float roleWeight;
    //能力初始化
    [SerializeField]
    public RoleAbility roleAbilityInit;

    //需要站在网格上？
    [SerializeField]
    public bool placeGrid;
    //网格类型
    [SerializeField]
    public List<GridType> gridTypeList;

    //网格里若已有角色，需要站在角色上的角色类型
    [SerializeField]
    public GridType gridPlaneType;
    //CD时间
    [SerializeField]
    public float cardCD;
    //消耗
    [SerializeField]
    public List<SimRes> resCostList;
    //技能
    [SerializeField]
    public List<Skill> skillList;
    [SerializeField]
    public string roleIntro;
}
/// <summary>
/// [System.Serializable] lets Unity store RoleAbility inline in the asset and show it in the
/// inspector.
/// </summary>
[System.Serializable]
public class RoleAbility
{
    [SerializeField]
    public float hpMax;
    [SerializeField]
    public float hp;
    [SerializeField]
    public float damage;
    [SerializeField]
    public float knockBack;
    [SerializeField]
    public float armor;
    [SerializeField]
    public float speed;
    /// <summary>
    /// Special traits read elsewhere, for example the status immunities checked in
    /// RoleAbCo.JudgeStatus.
    /// </summary>
    [SerializeField]
    public List<RoleSpecialType> roleSpecialTypeList;

    public RoleAbility()
    {

    }

    /// <summary>
    /// Copies every field and builds a new special-type list, so editing one ability's list leaves
    /// the source's alone; the source list must not be null.
    /// </summary>
    public RoleAbility(RoleAbility roleAbility)
    {
        this.hpMax = roleAbility.hpMax;
        this.hp = roleAbility.hp;
        this.damage = roleAbility.damage;
        this.knockBack = roleAbility.knockBack;
        this.armor = roleAbility.armor;
        this.speed = roleAbility.speed;
        this.roleSpecialTypeList = new List<RoleSpecialType>();
        for (int i = 0; i < roleAbility.roleSpecialTypeList.Count; i++)
        {
            this.roleSpecialTypeList.Add(roleAbility.roleSpecialTypeList[i]);
        }
    }
}
