/*
 * Spawns enemies for a level over time and shows wave progress. Update, while the game is started,
 * not paused and not over, adds frame time to time and matches it either against the fixed wave
 * times of levelConf or, in the 无尽 mode, against levelEndlessConf, where waves keep coming past
 * the last entry with a growing level budget. Each new wave starts a coroutine that spawns enemies
 * a short random delay apart through GenEnemy, which places, arms and tags each one and gives
 * bosses a health bar. Init must run first: it loads prefabs into enemyDic by role name, resets
 * waveID, wave.waveId and time, and builds the wave icons that GameWaveUI later fades.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EnemyMgr : MonoBehaviour
{
    public static EnemyMgr Instance;

    public LevelConf levelConf;

    public LevelEndlessConf levelEndlessConf;

    [SerializeField]
    public Dictionary<string , GameObject> enemyDic;

    public LevelWave wave;

    /// <summary>
    /// Index of the wave last started; -1 before the first, so wave 0 still counts as new. In
    /// endless overflow it runs past the last list index.
    /// </summary>
    public int waveID = -1;

    /// <summary>
    /// Seconds of running play since Init; every wave decision and the progress bar read it.
    /// </summary>
    public float time = 0;

    public Text levelNameUI;

    /// <summary>
    /// Set false when a wave starts and true once the coroutine for the last normal wave has
    /// spawned all its enemies.
    /// </summary>
    public bool waveEnd = false;

    public GameObject cloudVFX;

    public GameObject bossBloodBar;

    public GameObject bossBloodBarGrid;

    /// <summary>
    /// Level budget of the latest endless wave, taken from its entry or, in overflow, grown by
    /// levelLvAdd per extra wave.
    /// </summary>
    public float curEndlessLevelLV;

    public GameObject enemyIcon;

    /// <summary>
    /// Kept in the same order as levelConf.waveList, so GameWaveUI pairs icon i with wave i.
    /// </summary>
    public List<GameObject> enemyIconList;

    public GameObject GameWaveGo;

    public GameObject GameWaveFillGo;

    private void Awake()
    {
        Instance = this;
    }
    
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameMgr.instance.isGameStarted
            && !GameMgr.instance.isGamePaused
            && !GameMgr.instance.isGameEnd)
        {
            time += Time.deltaTime;
            if (GameMgr.instance.gameModeList.Contains(GameMode.无尽))
            {
                EndlessJudgeWave();
            }
            else
            {
                NormalJudgeWave();
            }
            GameWaveUI();
        }
    }

    public void Init()
    {
        LocalDataConf localDataConf = GameResMgr.LocalDataConf;
        levelConf = localDataConf.levelConf;
        // Work on a copy made by Instantiate, so changes during play do not reach the configured
        // asset.
        levelConf = Instantiate(levelConf);
        enemyDic = new Dictionary<string, GameObject>();
        List<string> roleNameList = new List<string> ();
        // Collects the role names the chosen mode can spawn: from the endless entries in the 无尽
        // mode, otherwise from levelConf's waves.
        if (GameMgr.instance.gameModeList.Contains(GameMode.无尽))
        {
            for (int i = 0; i < levelEndlessConf.endlessWaveList.Count; i++)
            {
                for (int j = 0; j < levelEndlessConf.endlessWaveList[i].levelRoleList.Count; j++)
                {
                    if (!enemyDic.ContainsKey(levelEndlessConf.endlessWaveList[i].levelRoleList[j].roleName))
                    {
                        roleNameList.Add(levelEndlessConf.endlessWaveList[i].levelRoleList[j].roleName);
                    }
                }
            }
            // The loaded dictionary replaces the empty one, so only names in roleNameList get
            // prefabs.
            enemyDic = GameResMgr.Instance.RolePrefabList(roleNameList);
        }
        else
        {
            for (int i = 0; i < levelConf.waveList.Count; i++)
            {
                for (int j = 0; j < levelConf.waveList[i].waveRoleList.Count; j++)
                {
                    if (!enemyDic.ContainsKey(levelConf.waveList[i].waveRoleList[j].roleAb.roleName))
                    {
                        roleNameList.Add(levelConf.waveList[i].waveRoleList[j].roleAb.roleName);
                    }
                }
            }
            enemyDic = GameResMgr.Instance.RolePrefabList(roleNameList);
        }
        // Both indices start at -1 so the first wave whose time has been reached counts as new.
        waveID = -1;
        wave.waveId = -1;
        time = 0;
        levelNameUI.text = "关卡" + levelConf.levelId + " - " + levelConf.levelName;
        GenEnemyIcon();
    }

    public void NormalJudgeWave()
    {
        // Scans from the last wave down so the latest wave whose time has passed wins. With wave
        // times 0, 30 and 60 and time 45, index 2 is skipped and index 1 chosen; if waveID is
        // already 1 nothing happens, so each wave starts once.
        for (int i = levelConf.waveList.Count - 1; i >= 0; i--)
        {
            if (time >= levelConf.waveList[i].waveTime)
            {
                if (waveID == i)
                {
                    break;
                }
                waveID = i;
                waveEnd = false;
                wave = levelConf.waveList[i];
                // The coroutine reads wave.waveId, not i, as its index into waveList.
                StartCoroutine(NormalGenEnemy());
                break;
            }
        }
    }

    IEnumerator NormalGenEnemy()
    {
        // The wave is kept for this run, so a later wave starting meanwhile does not change it.
        int _waveId = wave.waveId;
        for (int i = 0; i < levelConf.waveList[_waveId].waveRoleList.Count; i++)
        {
            LevelWaveRole levelWaveRole = levelConf.waveList[_waveId].waveRoleList[i];
            for (int j = 0; j < levelWaveRole.roleNum; j++)
            {
                if (enemyDic.ContainsKey(levelWaveRole.roleAb.roleName))
                {
                    GenEnemy(enemyDic[levelWaveRole.roleAb.roleName], levelWaveRole.roleAb, levelWaveRole.weaponList);
                }
                // Each enemy, spawned or skipped, is followed by a wait of up to 0.3 seconds,
                // spreading a wave over several frames.
                yield return new WaitForSeconds(UnityEngine.Random.Range(0 , 0.3f));
            }
        }
        // Only the last wave's coroutine raises waveEnd, and only after all its enemies are out.
        if (_waveId >= levelConf.waveList.Count - 1)
        {
            waveEnd = true;
        }
    }

    public void GenEnemy(GameObject role , RoleAbConf roleAbConf , List<LevelRoleWeapon> weaponList)
    {
        GameObject roleGo;
        Vector3 genPos = Vector3.zero;
        // Bosses appear 2 units left of the middle cell of the last grid column; other roles at a
        // random cell of that column with a random x offset.
        if (roleAbConf.roleTypeList.Contains(RoleTypeType.Boss))
        {
            genPos = GridMgr.instance.lastColumnGridList[GridMgr.instance.lastColumnGridList.Count / 2].pos - new Vector3(2f, 0, 0);
        }
        else
        {
            genPos = GridMgr.instance.lastColumnGridList[UnityEngine.Random.Range(0, GridMgr.instance.lastColumnGridList.Count)].pos + new Vector3(UnityEngine.Random.Range(3f, 1.5f), 0, 0);
        }
        roleGo = Instantiate(role, genPos, Quaternion.identity, GameMgr.instance.roleGo.transform);
        roleGo.GetComponent<RoleAbCo>().roleAbConf = roleAbConf;
        // Each listed weapon is equipped only when GameMgr.instance.RandomBool returns true for
        // its equipWeaponChance; endless spawns pass 100.
        for (int i = 0; i < weaponList.Count; i++)
        {
            if (GameMgr.instance.RandomBool(weaponList[i].equipWeaponChance))
            {
                roleGo.GetComponent<RoleCo>().roleWeaponCo.EquipWeapon(weaponList[i].weaponConf);
            }
        }
        // This tag is what OnTriggerEnter checks for.
        roleGo.tag = "team2";
        roleGo.name = roleAbConf.roleName;
        FightMgr.Instance.GenGoAndLaterDestroy(cloudVFX, genPos, 1);
        if (roleAbConf.roleTypeList.Contains(RoleTypeType.Boss))
        {
            // Bosses also get a bar under bossBloodBarGrid that is given the boss name and object.
            GameObject temp = Instantiate(bossBloodBar, bossBloodBarGrid.transform);
            temp.transform.localScale = Vector3.one;
            temp.GetComponent<BossBloodBarCo>().nameText.text = roleAbConf.roleName;
            temp.GetComponent<BossBloodBarCo>().bossGo = roleGo;
        }
    }

    public void EndlessJudgeWave()
    {
        // While time is at most the last entry's levelTime plus levelTimeAdd, waves come from the
        // list as in NormalJudgeWave, each with its own levelMaxLv as budget.
        if (time <= levelEndlessConf.endlessWaveList[levelEndlessConf.endlessWaveList.Count - 1].levelTime + levelEndlessConf.levelTimeAdd)
        {
            for (int i = levelEndlessConf.endlessWaveList.Count - 1; i >= 0; i--)
            {
                if (time >= levelEndlessConf.endlessWaveList[i].levelTime)
                {
                    if (waveID == i)
                    {
                        break;
                    }
                    waveID = i;
                    waveEnd = false;
                    curEndlessLevelLV = levelEndlessConf.endlessWaveList[i].levelMaxLv;
                    StartCoroutine(EndlessGenEnemy(levelEndlessConf.endlessWaveList[waveID].levelMaxLv , levelEndlessConf.endlessWaveList[waveID].levelRoleList, levelEndlessConf.endlessWaveList[waveID].levelWeaponList));
                    break;
                }
            }
        }
        else
        {
            // Overflow waves number on from the last list index. For example, with two entries, the
            // last levelTime at 60 and levelTimeAdd 30, time 95 gives 1 + (95 - 60) / 30 truncated,
            // 2. A new value starts one more wave.
            int _overflowWaveId = levelEndlessConf.endlessWaveList.Count - 1 + (int)((time - levelEndlessConf.endlessWaveList[levelEndlessConf.endlessWaveList.Count - 1].levelTime) / levelEndlessConf.levelTimeAdd);
            if (waveID != _overflowWaveId)
            {
                waveID = _overflowWaveId;
                // The budget grows linearly past the last entry: with last index 1, levelMaxLv 10
                // and levelLvAdd 2, wave 2 gets 12 and wave 3 gets 14. Role and weapon lists stay
                // those of the last entry.
                curEndlessLevelLV = levelEndlessConf.endlessWaveList[levelEndlessConf.endlessWaveList.Count - 1].levelMaxLv + ((waveID - (levelEndlessConf.endlessWaveList.Count - 1)) * levelEndlessConf.levelLvAdd);
                StartCoroutine(EndlessGenEnemy(curEndlessLevelLV, levelEndlessConf.endlessWaveList[levelEndlessConf.endlessWaveList.Count - 1].levelRoleList, levelEndlessConf.endlessWaveList[levelEndlessConf.endlessWaveList.Count - 1].levelWeaponList));
            }
        }
    }

    /// <summary>
    /// Spends a level budget on random enemies. Each pass picks a role whose lv fits, subtracts it,
    /// then may buy one hat weapon (one chance in two) and one hand1 weapon (one in three) from
    /// what is left. With budget 5 and roles of lv 2 and 3, picking 3 leaves 2, so only weapons of
    /// lv 2 or less can follow. The loop ends when the budget reaches zero or below, the role list
    /// is empty, or no role fits the rest.
    /// </summary>
    IEnumerator EndlessGenEnemy(float levelLv , List<RoleAbConf> roleAbConfList , List<WeaponConf> weaponConfList)
    {
        System.Random random = new System.Random();
        while (levelLv > 0f && roleAbConfList.Count > 0)
        {
            List<RoleAbConf> validRoles = roleAbConfList.Where(role => role.lv <= levelLv).ToList();
            if (validRoles.Count == 0) yield break;
            RoleAbConf selectedWaveRole = validRoles[random.Next(validRoles.Count)];
            // The cost is paid even when the role has no prefab in enemyDic and so is not spawned.
            levelLv -= selectedWaveRole.lv;

            List<WeaponConf> validHatWeapons = weaponConfList.Where(weapon => weapon.weapon.lv <= levelLv && weapon.weapon.weaponBody == RoleWeaponBodyEnum.hat).ToList();
            WeaponConf selectedHatWeapon = null;
            if (validHatWeapons.Count > 0 && random.Next(2) == 0)
            {
                selectedHatWeapon = validHatWeapons[Random.Range(0 , validHatWeapons.Count)];
                levelLv -= selectedHatWeapon.weapon.lv;
            }

            List<WeaponConf> validHand1Weapons = weaponConfList.Where(weapon => weapon.weapon.lv <= levelLv && weapon.weapon.weaponBody == RoleWeaponBodyEnum.hand1).ToList();
            WeaponConf selectedHand1Weapon = null;
            if (validHand1Weapons.Count > 0 && random.Next(3) == 0)
            {
                selectedHand1Weapon = validHand1Weapons[Random.Range(0, validHand1Weapons.Count)];
                levelLv -= selectedHand1Weapon.weapon.lv;
            }

            if (enemyDic.ContainsKey(selectedWaveRole.roleName))
            {
                List<LevelRoleWeapon> weaponList = new List<LevelRoleWeapon>();
                if (selectedHatWeapon != null)
                {
                    LevelRoleWeapon levelRoleWeapon = new LevelRoleWeapon();
                    levelRoleWeapon.weaponConf = selectedHatWeapon;
                    levelRoleWeapon.equipWeaponChance = 100f;
                    weaponList.Add(levelRoleWeapon);
                }
                if (selectedHand1Weapon != null)
                {
                    LevelRoleWeapon levelRoleWeapon = new LevelRoleWeapon();
                    levelRoleWeapon.weaponConf = selectedHand1Weapon;
                    levelRoleWeapon.equipWeaponChance = 100f;
                    weaponList.Add(levelRoleWeapon);
                }
                GenEnemy(enemyDic[selectedWaveRole.roleName], selectedWaveRole, weaponList);
            }

            yield return new WaitForSeconds(UnityEngine.Random.Range(0, 0.3f));
        }
    }

    public void GenEnemyIcon()
    {
        Vector3 genPos = GameWaveGo.transform.position;
        float waveTime = 0f;
        if (levelConf.waveList.Count > 0)
        {
            waveTime = levelConf.waveList[levelConf.waveList.Count - 1].waveTime;
        }
        for (int i = 0; i < levelConf.waveList.Count; i++)
        {
            GameObject roleIconGo = PoolMgr.Instance.GetObj(enemyIcon);
            roleIconGo.transform.SetParent(GameWaveGo.transform);
            // Each icon sits left of GameWaveGo by its wave time as a share of the last wave time,
            // across the bar width scaled by Screen.width / 2560. With a last wave at 60, a wave
            // at 30, a width of 800 and a 1280-pixel screen, the scale is 0.5 and the offset 30 /
            // 60 * 800 * 0.5 = 200.
            float persent = Screen.width / 2560f;
            roleIconGo.GetComponent<RectTransform>().localScale = new Vector3(persent, persent, persent);
            roleIconGo.transform.position = genPos - new Vector3(levelConf.waveList[i].waveTime / waveTime * GameWaveGo.GetComponent<RectTransform>().rect.width * persent, 0, 0);
            roleIconGo.GetComponent<CanvasGroup>().alpha = 1;
            enemyIconList.Add(roleIconGo);
        }
    }

    public void GameWaveUI()
    {
        float waveTime = 0f;
        if (levelConf.waveList.Count > 0)
        {
            waveTime = levelConf.waveList[levelConf.waveList.Count - 1].waveTime;
        }
        // Fill is time as a share of the last wave time, capped at 1: time 45 with a last wave at
        // 60 gives 0.75.
        GameWaveFillGo.GetComponent<Image>().fillAmount = Mathf.Min(time, waveTime) / waveTime;
        for (int i = 0; i < enemyIconList.Count; i++)
        {
            // An icon fades once its wave is 5 seconds past; the alpha test lets the fade start
            // only while the icon is still fully opaque.
            if (enemyIconList[i].activeSelf && 
                enemyIconList[i].GetComponent<CanvasGroup>().alpha == 1 &&
                time > levelConf.waveList[i].waveTime + 5 &&
                i != enemyIconList.Count)
            {
                enemyIconList[i].GetComponent<CanvasGroup>().DOFade(0 , 0.5f);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // An enemy reaching this collider ends the game and shows the loss screen, except in the
        // 我是僵尸 mode.
        if (other.tag == "team2" && !GameMgr.instance.gameModeList.Contains(GameMode.我是僵尸))
        {
            GameMgr.instance.isGameEnd = true;
            FightMgr.Instance.lossUI.SetActive(true);
        }
    }
}
