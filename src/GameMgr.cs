/*
 * Scene-wide manager for the fight scene. On Awake it registers itself as the shared instance and
 * uses the level's game mode list to choose which sim and grid objects are active. ChangeGameSpeed
 * cycles the speed button 1 → 2 → 0. SetGameSpeed then maps that value to a pause state and a
 * Time.timeScale. Pausing freezes the animators under roleGo and tempGo and pauses the scene's
 * particle systems, keeping them in isStoppingPS so that resuming can play them again.
 * DestroyAfterDelay counts only unpaused time before returning an object to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class GameMgr : MonoBehaviour
{

    //基础变量
    public static GameMgr instance;
    public Camera MainCamera;
    public Canvas canvasSetting;
    public Canvas canvasFightUI;
    public Sprite coinImg;
    public List<GameMode> gameModeList;




    #region ==总数据存储==

    public GameData gameData;

    #endregion



    #region ==游戏状态==

    public bool isGameStarted;
    public bool isGamePaused;
    public bool isGameEnd;


    #endregion





    public GameObject tempGo;
    public GameObject roleGo;
    public GameObject tempUIGo;






    #region ==暂停处理==

    /// <summary>
    /// Rebuilt on every pause and read on resume; null until the first pause.
    /// </summary>
    private List<ParticleSystem> isStoppingPS;

    #endregion





    #region ==警告处理==

    public GameObject WarningGo;
    public Text WarningText;

    #endregion


    #region ==Sim相关==
    public GameObject SimMgrGo;
    /// <summary>
    /// Extra grid objects, shown only in the PVZ大地图 mode and hidden in the other handled modes.
    /// </summary>
    public List<GameObject> MoreGrid;
    #endregion



    void Awake()
    {
        // The last GameMgr to wake becomes the shared instance; ChargeGameMode runs right after,
        // so SimMgrGo and MoreGrid must already be assigned in the scene.
        instance = this;

        ChargeGameMode();
    }
    void Start()
    {
    }


    #region ==基础功能==

    //游戏暂停
    public void GamePause(bool pause)
    {
        //硬核一点，必须整整齐齐鸭
        if (pause == false && gameSpeed == 0) return;
        // Reached only when pausing, or when resuming with a nonzero gameSpeed; while the speed
        // button is at 0, a resume request leaves the game paused.
        isGamePaused = pause;
        AllAnimStop(pause);
    }
    /// <summary>
    /// Casts a ray from the mouse through MainCamera, with unlimited range, against the Ground
    /// layer only; it returns the hit point, or Vector3.zero when nothing on Ground is hit.
    /// </summary>
    public Vector3 GetHitPos1()
    {
        Ray ray = MainCamera.ScreenPointToRay(Input.mousePosition);
        int layerMask = 0;
        int layerIndex = LayerMask.NameToLayer("Ground");
        // Turns the layer index into a one-bit mask, e.g. layer 8 gives 1 << 8 = 256.
        layerMask = 1 << layerIndex;
        if (Physics.Raycast(ray, out var hitInfo, float.PositiveInfinity, layerMask))
        {

            return hitInfo.point;
        }
        else
        {
            return Vector3.zero;
        }
    }
    //随机影响之类
    public bool RandomBool(float random)
    {
        // random is a percentage: the draw is a float from 0 to 100 inclusive, so 30 returns true
        // about 30% of the time and 100 or more always does.
        if (Random.Range(0, 100f) <= random)
        {
            return true;
        }
        return false;
    }
    //当前是否点击了UI
    public bool IsPointerOverUIObject()
    {
        // Raycasts through every UI raycaster at the mouse position; any hit at all counts as
        // being over UI.
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results.Count > 0;
    }

    //动画暂停
    public void AllAnimStop(bool isStop)
    {
        // Only direct children of roleGo, and each child of tempGo together with that child's own
        // children, are frozen; animators nested deeper keep running.
        if (isStop)
        {
            //角色动画
            for (int i = 0; i < roleGo.transform.childCount; i++)
            {
                if (roleGo.transform.GetChild(i).GetComponent<RoleCo>() && roleGo.transform.GetChild(i).GetComponent<RoleCo>().anim)
                    roleGo.transform.GetChild(i).GetComponent<RoleCo>().anim.speed = 0;
            }
            //子弹动画
            for (int i = 0; i < tempGo.transform.childCount; i++)
            {
                if (tempGo.transform.GetChild(i).GetComponent<BulletCo>() && tempGo.transform.GetChild(i).GetComponent<BulletCo>().anim)
                    tempGo.transform.GetChild(i).GetComponent<BulletCo>().anim.speed = 0;

                if (tempGo.transform.GetChild(i).GetComponent<Animator>())
                    tempGo.transform.GetChild(i).GetComponent<Animator>().speed = 0;

                foreach (Transform child in tempGo.transform.GetChild(i))
                {
                    if (child.GetComponent<Animator>())
                        child.GetComponent<Animator>().speed = 0;
                }
            }
            //特效
            isStoppingPS = new List<ParticleSystem>();
            // Also collects systems that are already paused, so the resume branch will play those
            // too.
            ParticleSystem[] pss = FindObjectsOfType<ParticleSystem>();
            for (int i = 0; i < pss.Length; i++)
            {
                if (pss[i].isPlaying || pss[i].isPaused)
                {
                    isStoppingPS.Add(pss[i]);
                    pss[i].Pause();
                }
            }

        }
        else
        {
            //角色动画
            for (int i = 0; i < roleGo.transform.childCount; i++)
            {
                if (roleGo.transform.GetChild(i).GetComponent<RoleCo>() && roleGo.transform.GetChild(i).GetComponent<RoleCo>().anim)
                    roleGo.transform.GetChild(i).GetComponent<RoleCo>().anim.speed = 1;
            }
            //子弹动画
            for (int i = 0; i < tempGo.transform.childCount; i++)
            {
                if (tempGo.transform.GetChild(i).GetComponent<BulletCo>() && tempGo.transform.GetChild(i).GetComponent<BulletCo>().anim)
                    tempGo.transform.GetChild(i).GetComponent<BulletCo>().anim.speed = 1;

                if (tempGo.transform.GetChild(i).GetComponent<Animator>())
                    tempGo.transform.GetChild(i).GetComponent<Animator>().speed = 1;
                foreach (Transform child in tempGo.transform.GetChild(i))
                {
                    if (child.GetComponent<Animator>())
                        child.GetComponent<Animator>().speed = 1;
                }
            }
            //特效
            if (isStoppingPS != null)
            {
                // Particles resume only when gameSpeed is nonzero; by this point the animators
                // have already been set back to speed 1.
                if (gameSpeed == 0) return;
                foreach (ParticleSystem item in isStoppingPS)
                {
                    // Systems destroyed during the pause test false and are skipped.
                    if (item)
                        item.Play();
                }
            }

        }
    }
    //游戏警告
    public void Warnning(string warn)
    {
        CanvasUI.Instance.OpenCloseUI(WarningGo);
        WarningText.text = warn;

    }
    /// <summary>
    /// Holds the speed button's state, not a multiplier: 1 is normal, 2 is fast (timeScale 3) and 0
    /// is paused; ChangeGameSpeed and SetGameSpeed ignore any other value.
    /// </summary>
    public float gameSpeed = 1;
    public void DestroyAfterDelay(GameObject obj, float delay)
    {
        // 启动协程在延迟后销毁游戏对象
        StartCoroutine(DestroyAfterDelayCoroutine(obj, delay));
    }

    /// <summary>
    /// Adds Time.deltaTime only on frames where isGamePaused is false. Because that time is scaled,
    /// fast mode ends the wait three times sooner in real time. For example, a delay of 2 with a
    /// 1-second pause in between finishes after about 3 real seconds at normal speed.
    /// </summary>
    private IEnumerator DestroyAfterDelayCoroutine(GameObject obj, float delay)
    {
        float elapsedTime = 0f;

        // 在延迟时间之前暂停协程直到游戏继续进行
        while (elapsedTime < delay)
        {
            if (!isGamePaused)
            {
                elapsedTime += Time.deltaTime;
            }

            yield return null;
        }

        // 销毁游戏对象
        PoolMgr.Instance.Pushobj(obj);
    }

    /// <summary>
    /// Acts only in the scene named FightScene1. The checks run in order, so PVZ大地图 wins over
    /// PVZ小地图, which wins over either Sim mode; if none of these modes is present, nothing changes.
    /// </summary>
    public void ChargeGameMode()
    {
        if (SceneManager.GetActiveScene().name != "FightScene1")
        {
            return;
        }
        LocalDataConf localData = GameResMgr.LocalDataConf;
        // The new list is replaced at once, so gameModeList ends up referring to the same list
        // object as the level config.
        gameModeList = new List<GameMode>();
        gameModeList = localData.levelConf.gameModeList;
        if (gameModeList.Contains(GameMode.PVZ大地图))
        {
            SimMgrGo.SetActive(false);
            for (int i = 0; i < MoreGrid.Count; i++)
            {
                MoreGrid[i].SetActive(true);
            }
            return;
        }
        if (gameModeList.Contains(GameMode.PVZ小地图))
        {
            SimMgrGo.SetActive(false);
            for (int i = 0; i < MoreGrid.Count; i++)
            {
                MoreGrid[i].SetActive(false);
            }
            return;
        }
        if (gameModeList.Contains(GameMode.Sim模拟) || gameModeList.Contains(GameMode.Sim模拟小地图))
        {
            SimMgrGo.SetActive(true);
            for (int i = 0; i < MoreGrid.Count; i++)
            {
                MoreGrid[i].SetActive(false);
            }
            return;

        }


    }

    /// <summary>
    /// Cycles 1 → 2 → 0 → 1 and shows the matching icon: child 2 for fast, child 0 for paused and
    /// child 1 for normal, so ui needs at least three children.
    /// </summary>
    public void ChangeGameSpeed(GameObject ui)
    {
        #region ==三速状态==
        if (gameSpeed == 1)
        {
            gameSpeed = 2;
            ui.transform.GetChild(0).gameObject.SetActive(false);
            ui.transform.GetChild(1).gameObject.SetActive(false);
            ui.transform.GetChild(2).gameObject.SetActive(true);
        }
        else if (gameSpeed == 2)
        {
            gameSpeed = 0;
            ui.transform.GetChild(0).gameObject.SetActive(true);
            ui.transform.GetChild(1).gameObject.SetActive(false);
            ui.transform.GetChild(2).gameObject.SetActive(false);

        }
        else if (gameSpeed == 0)
        {
            gameSpeed = 1;
            ui.transform.GetChild(0).gameObject.SetActive(false);
            ui.transform.GetChild(1).gameObject.SetActive(true);
            ui.transform.GetChild(2).gameObject.SetActive(false);
        }


        SetGameSpeed();
        #endregion
    }

    /// <summary>
    /// The paused state keeps timeScale at 1 and relies on isGamePaused and frozen animations
    /// instead, while fast mode runs at timeScale 3 rather than 2.
    /// </summary>
    public void SetGameSpeed()
    {
        switch (gameSpeed)
        {
            case 0:
                GamePause(true);
                Time.timeScale = 1;
                break;
            case 1:
                GamePause(false);
                Time.timeScale = 1;
                break;
            case 2:
                GamePause(false);
                Time.timeScale = 3;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Re-applies an existing pause, so anything spawned since is frozen too and the particle list
    /// is rebuilt; it does nothing when the game is not paused.
    /// </summary>
    public void JudgeGamePause()
    {
        if (isGamePaused)
        {
            GamePause(true);
        }
    }

    #endregion
}
