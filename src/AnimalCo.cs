/*
 * Drives one pasture animal each frame while the game runs. It ages the animal until AnimalMgr
 * removes it at maxAge, and runs a small state machine over animalStatus. A rested animal wanders
 * inside its pasture. Once its mating timer reaches the configured interval, it asks AnimalMgr for
 * a ready partner, walks to it, mates for marryMaxTime seconds, then rests again. Init sets the
 * timers and state this loop reads, so it must run before the animal is used.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class AnimalCo : MonoBehaviour
{
    [SerializeField]
    public SimAnimal simAnimal;

    public GameObject pasture;
    public AnimalStatus animalStatus;

    public bool die;

    /// <summary>
    /// Seconds lived; CalAge compares it with simAnimal.maxAge.
    /// </summary>
    public float age;
    /// <summary>
    /// Seconds since the last mating; it keeps counting in every state and is reset only when Marry
    /// finishes.
    /// </summary>
    public float marryTime;

    public float restMaxTime;
    public float restingTime;//休息中

    public float marryMaxTime;
    public float marryingTime;//交配中

    public bool readyMarry;
    public GameObject marryAim;

    /// <summary>
    /// Current wander target, picked once when Move1 enters the moving state.
    /// </summary>
    public Vector3 _pos;

    /// <summary>
    /// Set by whichever partner arrives first; Marry clears the partner's copy when it finishes.
    /// </summary>
    public bool marryBorn;

    void Start()
    {
    }

    void Update()
    {
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGamePaused && !GameMgr.instance.isGameEnd)
        {
            CalAge();
            CalTime();
        }
    }

    public void Init()
    {
        animalStatus = AnimalStatus.休息;
        die = false;
        age = 0;
        marryTime = 0;
        marryAim = null;
        readyMarry = false;
        marryBorn = false;

        restMaxTime = 8f;
        // Starting with a full rest timer means the first tick already passes the wander check, so
        // a new animal starts moving at once.
        restingTime = restMaxTime;//休息中
        marryMaxTime = 3f;
        marryingTime = marryMaxTime;//交配中

        StopDoTween();
        Shake();
    }

    public void CalTime()
    {
        marryTime += Time.deltaTime;
        // Priority each frame: an animal that is mating keeps mating. Otherwise a due mating beats
        // wandering, and wandering starts only after restMaxTime seconds of rest.
        if (animalStatus == AnimalStatus.休息)
        {
            restingTime += Time.deltaTime;
        }
        
        if (animalStatus == AnimalStatus.交配)
        {
            Marry();
        }
        else
        {
            if (marryTime >= simAnimal.marryTime)
            {
                GoMarry();
            }
            else
            {
                if (restingTime >= restMaxTime)
                {
                    Move1();
                }
            }
        }
    }

    public void Move1()//在栏内移动
    {
        if (animalStatus != AnimalStatus.移动)
        {
            StopDoTween();
            Shake();
            animalStatus = AnimalStatus.移动;
            Vector3 _pastureV3 = pasture.transform.position;
            // A random point in a square of half-width moveDis around the pasture, on z = 0; e.g.
            // pasture at (5, 3) and moveDis 2 give x in [3, 7] and y in [1, 5].
            _pos = new Vector3(Random.Range(_pastureV3.x - simAnimal.moveDis, _pastureV3.x + simAnimal.moveDis), Random.Range(_pastureV3.y - simAnimal.moveDis, _pastureV3.y + simAnimal.moveDis), 0);
        }
        transform.position = Vector3.MoveTowards(transform.position, _pos, 1f * Time.deltaTime);
        // Arriving within 0.1 resets the rest timer, so the next walk waits a full restMaxTime (8
        // s after Init).
        if (Vector3.Distance(transform.position, _pos) <= 0.1f)
        {
            restingTime = 0;
            animalStatus = AnimalStatus.休息;
        }
    }

    public void GoMarry()//前往交配
    {
        // With no living partner yet (or the one walked to died), flag readiness and ask the
        // manager to pair; pairing only succeeds with another animal already flagged ready.
        if (marryAim == null || marryAim.GetComponent<AnimalCo>().die)
        {
            StopDoTween();
            Shake();
            marryAim = null;
            readyMarry = true;
            FindMarryAim();
            return;
        }

        if (marryAim != null && !marryAim.GetComponent<AnimalCo>().die)
        {
            animalStatus = AnimalStatus.前往交配;
            transform.position = Vector3.MoveTowards(transform.position, marryAim.transform.position, 1f * Time.deltaTime);
            if (Vector3.Distance(transform.position, marryAim.transform.position) <= 0.1f)
            {
                readyMarry = false;

                animalStatus = AnimalStatus.交配;
                marryingTime = 0;

                marryBorn = true;
            };
        }
    }

    public void Marry()
    {
        marryingTime += Time.deltaTime;
        if (marryingTime >= marryMaxTime)
        {
            // Mating is finished: restart the mating interval and fill the rest timer so the
            // animal wanders again on the next tick.
            marryTime = 0;
            animalStatus = AnimalStatus.休息;
            restingTime = restMaxTime;

            // If the partner finishes later, it finds its flag already false and prints nothing,
            // so each pair reports one birth.
            marryAim.GetComponent<AnimalCo>().marryBorn = false;
            marryAim = null;
            MarryBorn();
        }
        else
        {
            animalStatus = AnimalStatus.交配;
        }
    }

    public void MarryBorn()
    {
        if (marryBorn)
        {
            print("出生");
        }
    }

    public void CalAge()
    {
        this.age += Time.deltaTime;
        if (age >= simAnimal.maxAge)
        {
            Die();
        }
    }

    public void Die()
    {
        // Partners and AnimalMgr.FindMarryAim check this flag to skip this animal.
        die = true;
        AnimalMgr.Instance.AnimalDie(pasture, gameObject);
    }

    public void FindMarryAim()
    {
        AnimalMgr.Instance.FindMarryAim(pasture, gameObject);
    }

    public void Shake()
    {

    }
    public void StopDoTween()
    {
        // Kills DOTween tweens on the first child; the object needs at least one child.
        transform.GetChild(0).DOKill();
    }
}
