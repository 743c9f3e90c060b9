/*
 * Holds a role's live stats and timed statuses. RoleAbInit clones the config so roleAbInit keeps
 * the base stats while roleAb is the working copy. Statuses change roleAb, the animator speed,
 * skill cooldowns and the renderer tint; the cancel methods restore speed and cooldowns from
 * roleAbInit and skillListInit and reset the tint. Update runs only during an unpaused game once
 * RoleCo has set isPlaced. A living role ticks its statuses, a dead one gets its death look, and
 * in both cases a dead role standing on this one is unlinked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class RoleAbCo : MonoBehaviour
{
    public RoleCo roleCo;
    public RoleAbConf roleAbConf;

    /// <summary>
    /// When true, RoleAbInit leaves roleAb as already set instead of taking the config's values.
    /// </summary>
    public bool shouldSetRoleAb;

    [SerializeField]
    public RoleAbility roleAbInit;
    [SerializeField]
    public RoleAbility roleAb;

    [SerializeField]
    public bool isDead;

    [SerializeField]
    public List<RoleStatus> roleStatusList;

    /// <summary>
    /// Role standing on this one; IsPlaneHasGo clears it once that role dies.
    /// </summary>
    public GameObject roleOnPlane;
    public GameObject planeUnderRole;
    public bool isUnderling;
    public GameObject underlingGo;
    private bool isHypnotize;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGamePaused && !GameMgr.instance.isGameEnd)
        {
            if (roleCo.isPlaced)
            {
                if (!isDead)
                {
                    JudgeStatus();
                }

                if (isDead)
                {
                    DieCancelStatus();
                }

                IsPlaneHasGo();
            }
        }
    }

    /// <summary>
    /// 第一次生成时调用
    /// </summary>
    public void Init()
    {
        RoleAbInit();
    }

    public void RoleAbInit()
    {

        // Instantiate on a ScriptableObject makes a copy, so per-role edits never reach the shared
        // asset; temp is a second, separate copy.
        roleAbConf = Instantiate(roleAbConf);
        var temp = Instantiate(roleAbConf);
        // roleAbInit and roleAb come from different copies, so changing roleAb leaves the base
        // values that the cancel methods restore from.
        roleAbInit = roleAbConf.roleAbilityInit;
        if (!shouldSetRoleAb)
        {
            roleAb = temp.roleAbilityInit;
            // Starts at full health.
            roleAb.hp = roleAb.hpMax;
        }



        roleCo.roleSkillCo.SkillInit(temp);
    }


    public void JudgeStatus()
    {
        for (int i = 0; i < roleStatusList.Count; i++)
        {
            var status = roleStatusList[i];
            // The effect is reapplied every frame. After the frame in which time reaches zero or
            // below, its cancel runs and the entry is removed.
            status.statusTime -= Time.deltaTime;
            switch (status.roleStatusType)
            {
                case RoleStatusType.正常:
                    break;
                case RoleStatusType.冰冻:
                    // Each type has its own immunity in roleAb's special types: 冰冻 with 防冰, 黄油
                    // with 防控, 魅惑 with 防魅惑.
                    if (roleCo.roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.防冰))
                    {
                        // An immune unit drops the status; as below, the one after it waits for the
                        // next frame.
                        roleStatusList.Remove(status);
                        break;
                    }
                    FreezeStatus(status.statusNum);
                    if (status.statusTime <= 0)
                    {
                        CancelFreezeStatus();
                        roleStatusList.Remove(status);
                    }
                    break;
                case RoleStatusType.黄油:
                    if (roleCo.roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.防控))
                    {
                        roleStatusList.Remove(status);
                        break;
                    }
                    ButterStatus(status.statusNum);
                    if (status.statusTime <= 0)
                    {
                        CancelButterStatus();
                        roleStatusList.Remove(status);
                    }
                    break;
                case RoleStatusType.魅惑:
                    if (roleCo.roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.防魅惑))
                    {
                        roleStatusList.Remove(status);
                        break;
                    }
                    HypnotizeStatus(status.statusNum);
                    if (status.statusTime <= 0)
                    {
                        CancelHypnotizeStatus();
                        roleStatusList.Remove(status);
                    }
                    break;
                default:
                    break;

            }

        }
    }
    public void FreezeStatus(float statusNum)
    {
        // Slow factor is 1 − min(10, n)/10: n = 3 gives 0.7, and n ≥ 10 stops the animation.
        roleCo.anim.speed = 1 - Mathf.Min(10, statusNum) / 10;

        for (int i = 0; i < roleCo.roleSkillCo.skillList.Count; i++)
        {
            // Cooldown multiplier is n clamped to 1..3, taken from skillListInit each frame so it
            // does not compound: n = 2 doubles each cooldown, n = 5 triples it.
            roleCo.roleSkillCo.skillList[i].skillCDMax = roleCo.roleSkillCo.skillListInit[i].skillCDMax * (Mathf.Min(Mathf.Max(1, statusNum), 3));
        }
        // A role whose speed is already 0, such as one held by butter, stays stopped rather than
        // being slowed.
        if (roleCo.roleAbCo.roleAb.speed != 0)
        {
            roleCo.roleAbCo.roleAb.speed = roleCo.roleAbCo.roleAbInit.speed * (1 - Mathf.Min(10, statusNum) / 10);
        }
        if (roleCo.anim.speed != 0)
        {
            roleCo.anim.speed = 1 - Mathf.Min(10, statusNum) / 10;
        }
        //变色
        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
        // A property block tints this renderer without editing the shared material. Each call
        // replaces the whole block, so the last status applied in a frame decides the colour.
        materialPropertyBlock.SetColor("_FillColor", Color.blue);
        materialPropertyBlock.SetFloat("_FillPhase", 0.7f);
        roleCo.rolePlayer.GetComponent<MeshRenderer>().SetPropertyBlock(materialPropertyBlock);
    }
    public void CancelFreezeStatus()
    {
        // Restores speeds and cooldowns straight to the base values rather than undoing the slow
        // step by step.
        roleCo.anim.speed = 1;
        for (int i = 0; i < roleCo.roleSkillCo.skillList.Count; i++)
        {
            roleCo.roleSkillCo.skillList[i].skillCDMax = roleCo.roleSkillCo.skillListInit[i].skillCDMax;
        }
        roleCo.roleAbCo.roleAb.speed = roleCo.roleAbCo.roleAbInit.speed;
        //变色
        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
        materialPropertyBlock.SetColor("_FillColor", Color.white);
        materialPropertyBlock.SetFloat("_FillPhase", 0f);
        roleCo.rolePlayer.GetComponent<MeshRenderer>().SetPropertyBlock(materialPropertyBlock);
    }

    public void ButterStatus(float statusNum)
    {
        // Stops movement and animation completely, whatever statusNum is.
        roleCo.anim.speed = 0;
        roleCo.roleAbCo.roleAb.speed = 0;
        roleCo.anim.speed = 0;
        //变色
        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
        materialPropertyBlock.SetColor("_FillColor", Color.yellow);
        materialPropertyBlock.SetFloat("_FillPhase", 0.7f);
        roleCo.rolePlayer.GetComponent<MeshRenderer>().SetPropertyBlock(materialPropertyBlock);
    }
    public void CancelButterStatus()
    {
        roleCo.anim.speed = 1;
        roleCo.roleAbCo.roleAb.speed = roleCo.roleAbCo.roleAbInit.speed;
        roleCo.anim.speed = 1;
        //变色
        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
        materialPropertyBlock.SetColor("_FillColor", Color.white);
        materialPropertyBlock.SetFloat("_FillPhase", 0f);
        roleCo.rolePlayer.GetComponent<MeshRenderer>().SetPropertyBlock(materialPropertyBlock);

        // Expects a pooled effect object named 黄油特效 under roleRole and returns it to the pool.
        PoolMgr.Instance.Pushobj(roleCo.roleRole.transform.Find("黄油特效").gameObject);
    }

    public void HypnotizeStatus(float statusNum)
    {
        if (!isHypnotize)
        {
            isHypnotize = true;
        }
        //变色
        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
        materialPropertyBlock.SetColor("_FillColor", Color.black);
        materialPropertyBlock.SetFloat("_FillPhase", 0.7f);
        roleCo.rolePlayer.GetComponent<MeshRenderer>().SetPropertyBlock(materialPropertyBlock);
    }
    public void CancelHypnotizeStatus()
    {
        isHypnotize = false;
        //变色
        MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
        materialPropertyBlock.SetColor("_FillColor", Color.white);
        materialPropertyBlock.SetFloat("_FillPhase", 0f);
        roleCo.rolePlayer.GetComponent<MeshRenderer>().SetPropertyBlock(materialPropertyBlock);
    }

    public void DieCancelStatus()
    {
        // Resets animator speed so a role that died frozen or buttered still plays at normal
        // speed.
        roleCo.anim.speed = 1;
        // Explosion deaths are filled fully black (phase 1).
        if (roleCo.roleSkillCo.lastTimeDamage.damageType == DamageType.爆炸)
        {
            //变色
            MaterialPropertyBlock materialPropertyBlock = new MaterialPropertyBlock();
            materialPropertyBlock.SetColor("_FillColor", Color.black);
            materialPropertyBlock.SetFloat("_FillPhase", 1f);
            roleCo.rolePlayer.GetComponent<MeshRenderer>().SetPropertyBlock(materialPropertyBlock);
        }
    }

    public void IsPlaneHasGo()
    {
        if (roleOnPlane)
        {
            // Clears the link to a dead role on top so grid logic no longer treats it as standing
            // here.
            if (roleOnPlane.GetComponent<RoleCo>().roleAbCo.isDead)
            {
                roleOnPlane = null;
            }
        }
    }
}

/// <summary>
/// 状态
/// </summary>
[System.Serializable]
public class RoleStatus
{
    //状态种类
    [SerializeField]
    public RoleStatusType roleStatusType;
    //持续时间
    [SerializeField]
    public float statusTime;
    [SerializeField]
    //存储数值
    public float statusNum;


    /// <summary>
    /// Stores a status type, its remaining time in seconds (counted down by JudgeStatus) and its
    /// strength.
    /// </summary>
    public RoleStatus(RoleStatusType roleStatusType, float statusTime, float statusNum)
    {
        this.roleStatusType = roleStatusType;
        this.statusTime = statusTime;
        this.statusNum = statusNum;
    }

    /// <summary>
    /// Copy constructor: the copy counts down independently of the source.
    /// </summary>
    public RoleStatus(RoleStatus roleStatus)
    {
        this.roleStatusType = roleStatus.roleStatusType;
        this.statusTime = roleStatus.statusTime;
        this.statusNum = roleStatus.statusNum;
    }
}
