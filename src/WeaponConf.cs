/*
 * Asset wrapping one Weapon definition, read for equipping and skill changes.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Conf/Weapon/WeaponConf", menuName = "Conf/Weapon/WeaponConf")]
public class WeaponConf : ScriptableObject
{
    [SerializeField]
    public Weapon weapon;
}
