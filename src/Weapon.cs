/*
 * Serializable definition of one weapon: the name used to find and label its prefab, its type, the
 * body slot it fits, level, resource costs, stats and the skill it grants.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Weapon
{
    [SerializeField]
    public string weaponName;
    [SerializeField]
    public UnityEngine.Sprite weaponImg;
    [SerializeField]
    public WeaponType weaponType;
    [SerializeField]
    public RoleWeaponBodyEnum weaponBody;
    [SerializeField]
    public float lv;
    [SerializeField]
    public List<SimRes> resCostList;
    [SerializeField]
    public float weaponHp;
    [SerializeField]
    public float weaponDamage;
    [SerializeField]
    public float weaponKnockBack;
    [SerializeField]
    public Skill weaponSkill;
}
