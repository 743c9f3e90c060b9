/*
 * Keeps a list of SimAnimal records per pasture and answers the two requests AnimalCo makes.
 * AnimalDie drops a dead animal's record and returns its object to the pool. FindMarryAim pairs a
 * ready animal with another ready, unpaired, living one in the same pasture. Both use the first
 * PastureSimAnimal whose pasture matches, so every pasture needs an entry.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class AnimalMgr : MonoBehaviour
{
    public static AnimalMgr Instance;
    [SerializeField]
    public List<PastureSimAnimal> animalList;
    public GameObject animalGo;
    public GameObject pastureNow;
    void Awake()
    {
        // The last AnimalMgr to wake becomes the instance.
        Instance = this;
    }
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void AnimalDie(GameObject pasture, GameObject animal)
    {
        // Remove matches by reference, since SimAnimal defines no equality of its own.
        animalList.Where(_animal => _animal.pasture == pasture).FirstOrDefault().animalList.Remove(animal.GetComponent<AnimalCo>().simAnimal);
        PoolMgr.Instance.Pushobj(animal);
    }

    public void FindMarryAim(GameObject pasture, GameObject animal)
    {
        for(int i = 0; i < animalList.Where(_animal => _animal.pasture == pasture).FirstOrDefault().animalList.Count; i++)
        {
            SimAnimal _simAnimal = animalList.Where(_animal => _animal.pasture == pasture).FirstOrDefault().animalList[i];
            // After a match the caller's marryAim is set, so every later iteration skips and at
            // most one pair forms per call.
            if (animal.GetComponent<AnimalCo>().marryAim != null)
            {
                continue;
            }
            if (_simAnimal == animal.GetComponent<AnimalCo>().simAnimal)
            {
                continue;
            }
            if (!_simAnimal.animalGo.GetComponent<AnimalCo>().readyMarry)
            {
                continue;
            }
            if (_simAnimal.animalGo.GetComponent<AnimalCo>().marryAim != null)
            {
                continue;
            }
            if (_simAnimal.animalGo.GetComponent<AnimalCo>().die)
            {
                continue;
            }
            // Pairing is mutual, so the partner's GoMarry walks toward this animal too.
            animal.GetComponent<AnimalCo>().marryAim = _simAnimal.animalGo;
            _simAnimal.animalGo.GetComponent<AnimalCo>().marryAim = animal;
        }
    }
}

[Serializable]
public class PastureSimAnimal
{
    [SerializeField]
    public GameObject pasture;
    [SerializeField]
    public List<SimAnimal> animalList;

    public PastureSimAnimal(GameObject pasture, List<SimAnimal> animalList)
    {
        this.pasture = pasture;
        // A new list holding the same records, so later adds or removes don't touch the caller's
        // list.
        this.animalList = new List<SimAnimal>();
        for (int i = 0; i < animalList.Count; i++)
        {
            this.animalList.Add(animalList[i]);
        }
    }
}
