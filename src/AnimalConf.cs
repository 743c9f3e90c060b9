/*
 * Asset holding one animal's template stats and sprite; the SimAnimal(AnimalConf) constructor
 * copies those stats.
 */
using UnityEngine;
using Spine.Unity;

[CreateAssetMenu(fileName = "Conf/Sim/AnimalConf", menuName = "Conf/Sim/AnimalConf")]
[System.Serializable]
public class AnimalConf : ScriptableObject
{
    [SerializeField]
    public SimAnimal simAnimal;
    [SerializeField]
    public Sprite animalImg;
}
