/*
 * One body slot on a role. hasWeapon and weaponGo are set together on equip and cleared together
 * on drop.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RoleWeaponBody
{
    [SerializeField] public RoleWeaponBodyEnum bodyName;
    [SerializeField] public bool bodyEnable;
    [SerializeField] public GameObject bodyGo;
    [SerializeField] public bool hasWeapon;
    [SerializeField] public GameObject weaponGo;
}
