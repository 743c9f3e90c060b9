/*
 * Serializable record of a weapon's name, type and attack-type strings, plus its hp, damage,
 * knock-back, armor and speed values.
 */
using UnityEngine;

[System.Serializable]
public class RoleWeapon
{
    [SerializeField] public string name;
    [SerializeField] public string type;
    [SerializeField] public string attackType;
    [SerializeField] public float hp;
    [SerializeField] public float damage;
    [SerializeField] public float knockBack; 
    [SerializeField] public float armor;
    [SerializeField] public float speed;
}
