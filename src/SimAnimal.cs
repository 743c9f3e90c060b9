/*
 * Serializable stat record for one animal, built from values or copied from an AnimalConf;
 * animalGo links it back to its scene object.
 */
using UnityEngine;
using Spine.Unity;

[System.Serializable]
public class SimAnimal
{
    [SerializeField]
    public string animalName;
    [SerializeField]
    public AnimalType animalType;

    /// <summary>
    /// Seconds; compared with AnimalCo.age, which grows by Time.deltaTime.
    /// </summary>
    [SerializeField]
    public float maxAge;
    /// <summary>
    /// Half-width of the square around the pasture in which wander targets are picked.
    /// </summary>
    [SerializeField]
    public float moveDis;

    /// <summary>
    /// Seconds between matings, compared with AnimalCo.marryTime.
    /// </summary>
    [SerializeField]
    public float marryTime;

    [SerializeField]
    public int babbyMax;

    /// <summary>
    /// Neither constructor sets this; AnimalMgr.FindMarryAim reads it to reach the animal's
    /// AnimalCo.
    /// </summary>
    [SerializeField]
    public GameObject animalGo;

    public SimAnimal(string animalName, AnimalType animalType,
        float maxAge, float moveDis, float marryTime, int babbyMax)
    {
        this.animalName = animalName;
        this.animalType = animalType;
        this.maxAge = maxAge;
        this.moveDis = moveDis;
        this.marryTime = marryTime;
        this.babbyMax = babbyMax;
    }
    public SimAnimal(AnimalConf animalConf)
    {
        this.animalName = animalConf.simAnimal.animalName;
        this.animalType = animalConf.simAnimal.animalType;
        this.maxAge = animalConf.simAnimal.maxAge;
        this.moveDis = animalConf.simAnimal.moveDis;
        this.marryTime = animalConf.simAnimal.marryTime;
        this.babbyMax = animalConf.simAnimal.babbyMax;
    }
}
