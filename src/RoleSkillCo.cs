/*
 * Runs a placed role's combat each frame. It reads the animator to tell whether a born or fight
 * animation is still playing, advances every skill's cooldown, and starts the highest-index skill
 * that is ready and has a valid target by playing "fight" plus its index plus one. Incoming Damage
 * goes through GetHurt, which spends armor before hp, merges statuses and pushes the body back.
 * Update then sees hp at or below zero and either uses up a rebirth or calls Die. Die frees grid
 * cells and either scatters body parts and weapons or fades the skeleton, and a FadeOut coroutine
 * destroys the object when it finishes. All health, status, grid and targeting state is read from
 * and written to the RoleCo in roleCo, so roleCo must be assigned before Update runs.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;

public class RoleSkillCo : MonoBehaviour
{
    public RoleCo roleCo;
    /// <summary>
    /// Set by every GetHurt before armor and hp are reduced. BodyBreakUp reads its attacker to
    /// choose the side that body parts fly towards.
    /// </summary>
    public Damage lastTimeDamage;
    public List<GameObject> bodyAttachList;
    /// <summary>
    /// Each time hp reaches zero while this is above zero, it is decremented and RoleCo.ReBornVoid
    /// is called instead of Die. For example, a value of 2 avoids Die twice.
    /// </summary>
    public int rebornNum; //复活次数



    AnimatorStateInfo animatorInfo;
    /// <summary>
    /// Recomputed every frame by ChargeSkilling from the animator, and also set directly by
    /// StartSkillAnim so nothing else can start before the animator reports the new state.
    /// </summary>
    public bool skilling;
    /// <summary>
    /// Set when a skill starts and cleared 0.3 s later by SetIsInvokeSkilling. It blocks a second
    /// cast during that window even if skilling reads false.
    /// </summary>
    public bool isInvokeSkilling;
    /// <summary>
    /// Index i of this list is played as animator state "fight" + (i + 1), so the order of the
    /// configured skills decides which animation each one uses.
    /// </summary>
    [SerializeField] public List<Skill> skillList = new List<Skill>();
    /// <summary>
    /// Filled by SkillInit from the same config entries as skillList, but as separately built Skill
    /// objects. Nothing in this class ticks or resets these.
    /// </summary>
    [SerializeField] public List<Skill> skillListInit = new List<Skill>();

    [SerializeField] public RoleBody roleBody;
    public bool dieAnimDisable; //是否禁用死亡动画
    /// <summary>
    /// Only read when dieAnimDisable is true. It shortens the fade from 1 s to 0.1 s rather than
    /// skipping it.
    /// </summary>
    public bool dieFadeDisable; //是否禁用死亡渐隐

    /// <summary>
    /// Created on the first Flash and reused for every later flash, so each hit does not allocate a
    /// new block.
    /// </summary>
    private MaterialPropertyBlock mpb;
    private MeshRenderer meshRenderer;

    /// <summary>
    /// Set by BodyBreakUp once parts start flying. Nothing in this class sets it back to false.
    /// </summary>
    public bool bodyBreaking; //身体部分是否正在爆炸

    public SkeletonMecanim SM;
    public string curSkin;

    private void Start()
    {

    }
    /// <summary>
    /// ChargeSkilling runs before SkillCDCal so that the skilling flag used for casting reflects
    /// this frame's animator state.
    /// </summary>
    void Update()
    {
        // Runs only while the game is started, not paused and not ended, and only for a placed
        // unit that is alive. Once isDead is set, cooldowns stop and this block is skipped.
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGamePaused && !GameMgr.instance.isGameEnd && !roleCo.roleAbCo.isDead && roleCo.isPlaced)
        {
            ChargeSkilling();
            SkillCDCal();

            if (roleCo.roleAbCo.roleAb.hp <= 0 && !roleCo.roleAbCo.isDead)
            {
                // isDead is set before the rebirth check, so ReBornVoid and Die both run with the
                // unit already marked dead.
                roleCo.roleAbCo.isDead = true;
                if (rebornNum > 0)
                {
                    rebornNum--;
                    roleCo.ReBornVoid();
                    return;
                }

                Die();

            }
        }
    }
    /// <summary>
    /// Replaces both lists with new ones, then turns each config entry into two Skill objects built
    /// separately, one for skillList and one for skillListInit. An empty config leaves both lists
    /// empty and no skill can fire.
    /// </summary>
    public void SkillInit(RoleAbConf roleAbConf)
    {
        skillList = new List<Skill>();
        skillListInit = new List<Skill>();
        foreach (var item in roleAbConf.skillList)
        {
            Skill _skill = new Skill(item);
            roleCo.roleSkillCo.skillList.Add(_skill);
            Skill _skill1 = new Skill(item);
            roleCo.roleSkillCo.skillListInit.Add(_skill1);
        }



    }




    /// <summary>
    /// First adds Time.deltaTime to every cooldown. Then it scans from the last skill down, so when
    /// several are ready the highest index wins. For example, if skills 0 and 2 are both ready and
    /// in range, skill 2 plays "fight3" and skill 0 keeps accumulating cooldown. The winning
    /// skill's cooldown is reset to 0, the 0.3 s invoke lock is started, and the scan stops.
    /// </summary>
    public void SkillCDCal()
    {
        if (skillList == null) { return; }

        //CD计时
        for (int i = skillList.Count - 1; i >= 0; i--)
        {
            skillList[i].skillCDCur += Time.deltaTime;
        }
        for (int i = skillList.Count - 1; i >= 0; i--)
        {
            // SkillJudge is evaluated before the flag checks, so its update of skillDisable
            // happens for each ready skill even when isInvokeSkilling or forceMoving blocks the
            // cast.
            if (SkillJudge(i) && !skilling && !isInvokeSkilling && !roleCo.roleMoveCo.forceMoving)
            {
                skillList[i].skillCDCur = 0;
                isInvokeSkilling = true;
                StartCoroutine(ToolMgr.Instance.RunActionIESecond(0.3f, SetIsInvokeSkilling));
                StartSkillAnim(i);
                break;
            }
        }

    }

    /// <summary>
    /// The cooldown check comes first, so the target search in SkillJudgeDis is skipped while the
    /// skill is cooling down or another skill is animating.
    /// </summary>
    public bool SkillJudge(int i)
    {

        return SkillJudgeTime(i) && SkillJudgeDis(i);
    }

    //先判断CD时间
    public bool SkillJudgeTime(int i)
    {
        // Fails while skilling even if the cooldown is full, so a ready skill waits for the
        // current animation to finish.
        if (!skilling && skillList[i].skillCDCur >= skillList[i].skillCDMax) { return true; }
        else { return false; }
    }

    /// <summary>
    /// Marks the skill disabled first and clears that mark only when JudgeSpecialAim passes, so
    /// skillDisable reflects the latest check. A skill flagged 无视目标 skips the target search and the
    /// distance check, and JudgeSpecialAim with a null target alone decides. Otherwise the skill
    /// needs a live target within skillDis that also passes JudgeSpecialAim.
    /// </summary>
    public bool SkillJudgeDis(int i)
    {
        roleCo.roleSkillCo.skillList[i].skillDisable = true;
        if (roleCo.roleSkillCo.skillList[i].skillAimDisTypeList.Contains(SkillAimDisType.无视目标))
        {
            if (roleCo.JudgeSpecialAim(null, i)) { roleCo.roleSkillCo.skillList[i].skillDisable = false; return true; }
            else { return false; }
        }

        GameObject aim = SkillAim(i);

        // skillDisable can end up false here while the method still returns false, because the
        // target is dead or out of range.
        if (roleCo.JudgeSpecialAim(aim, i))
        {
            roleCo.roleSkillCo.skillList[i].skillDisable = false;
        }

        // The range test is inclusive. With skillDis 3, a target exactly 3 units away qualifies.
        if (aim && !aim.GetComponent<RoleCo>().roleAbCo.isDead && Vector3.Distance(aim.transform.position, transform.position) <= roleCo.roleSkillCo.skillList[i].skillDis &&
            roleCo.JudgeSpecialAim(aim, i))
        //新增 如果不满足特殊条件就不攻击
        {
            return true;
        }
        else { return false; }
    }

    /// <summary>
    /// Applies the same checks as SkillJudgeDis but returns the target instead of a bool, and
    /// leaves skillDisable untouched.
    /// </summary>
    public GameObject SkillJudgeDisReturnGo(int i)
    {
        GameObject aim = SkillAim(i);

        if (aim && !aim.GetComponent<RoleCo>().roleAbCo.isDead && Vector3.Distance(aim.transform.position, transform.position) <= roleCo.roleSkillCo.skillList[i].skillDis &&
            roleCo.JudgeSpecialAim(aim, i))
        {
            return aim;
        }
        return null;
    }

    /// <summary>
    /// Takes a Skill with no index, so the search runs with index -1 and JudgeSpecialAim is not
    /// applied.
    /// </summary>
    public GameObject SkillJudgeDisReturnGo(Skill skill)
    {
        GameObject aim = SkillAim(skill);

        if (aim && !aim.GetComponent<RoleCo>().roleAbCo.isDead && Vector3.Distance(aim.transform.position, transform.position) <= skill.skillDis)
        {
            return aim;
        }
        return null;
    }

    /// <summary>
    /// Same as the index overload above, minus the JudgeSpecialAim condition.
    /// </summary>
    public GameObject SkillJudgeDisReturnGoWithOutJudgeSpecialAim(int i)
    {
        GameObject aim = SkillAim(i);

        if (aim && !aim.GetComponent<RoleCo>().roleAbCo.isDead && Vector3.Distance(aim.transform.position, transform.position) <= roleCo.roleSkillCo.skillList[i].skillDis
            )
        {
            return aim;
        }
        return null;
    }

    public GameObject SkillAim(int i)
    {
        // Passes the skill index on so that a 指定方向 skill can use FindAppointAim.
        return SkillAimFind(roleCo.roleSkillCo.skillList[i], i);
    }

    public GameObject SkillAim(Skill skill)
    {
        return SkillAimFind(skill);
    }

    public GameObject SkillAimFind(Skill skill)
    {
        // Index -1 tells SkillAimFind that no skill slot is known.
        return SkillAimFind(skill.skillAimDisTypeList, -1);
    }

    public GameObject SkillAimFind(Skill skill, int i)
    {
        return SkillAimFind(skill.skillAimDisTypeList, i);
    }

    /// <summary>
    /// Turns the skill's target flags into a SpecialConditions, then asks roleMoveCo for a target.
    /// A 指定方向 skill with a real index uses FindAppointAim. Every other case, including index -1,
    /// takes the nearest member of enemyTeam.teamRoleList that matches the conditions. Flags that
    /// are not present keep SpecialConditions' default values.
    /// </summary>
    public GameObject SkillAimFind(List<SkillAimDisType> skillAimDisTypeList, int i)
    {
        GameObject aim = null;

        SpecialConditions special = new SpecialConditions();

        if (skillAimDisTypeList.Contains(SkillAimDisType.跨行)) 
        {
            special.findOtherRow = true;
        }

        if (skillAimDisTypeList.Contains(SkillAimDisType.is360))
        {
            special.find360 = true;
        }

        if (skillAimDisTypeList.Contains(SkillAimDisType.飞行))
        {
            special.findFly = true;
        }

        if (skillAimDisTypeList.Contains(SkillAimDisType.地面))
        {
            special.findGround = true;
        }

        if (skillAimDisTypeList.Contains(SkillAimDisType.平台))
        {
            special.findPlane = true;
        }

        if (skillAimDisTypeList.Contains(SkillAimDisType.指定方向) && i!=-1) { aim = roleCo.roleMoveCo.FindAppointAim(i, gameObject,special); }
        else { aim = roleCo.roleMoveCo.FindNearestAim(roleCo.roleMoveCo.enemyTeam.teamRoleList, gameObject, special); }

        return aim;
    }



    public void ChargeSkilling()
    {
        // Writes the flag every frame, so a skilling value set by StartSkillAnim is replaced on
        // the next Update by what the animator reports.
        skilling = ChargeSkillingReturnBool();
    }

    /// <summary>
    /// These names must match animator state names on layer 0. born counts as busy too, so no skill
    /// starts while the born animation plays.
    /// </summary>
    private enum SkillingName
    {
        born,
        fight1,
        fight2,
        fight3,
        fight4,
    }

    public bool ChargeSkillingReturnBool()
    {
        // Only layer 0 is inspected.
        animatorInfo = roleCo.anim.GetCurrentAnimatorStateInfo(0);
        foreach (SkillingName name in System.Enum.GetValues(typeof(SkillingName)))
        {
            // The last 1% of a state's normalized time counts as finished. normalizedTime keeps
            // growing past 1 on looping states, so a looping fight state stops counting as busy
            // after its first pass.
            if (animatorInfo.IsName(name.ToString()) && animatorInfo.normalizedTime < 0.99f) return true;
        }
        return false;
    }

    /// <summary>
    /// Called through ToolMgr.RunActionIESecond 0.3 s after a cast to release the invoke lock.
    /// </summary>
    public void SetIsInvokeSkilling()
    {
        isInvokeSkilling = false;
    }

    public void StartSkillAnim(int i)
    {
        // Example: i = 0 plays "fight1" and i = 3 plays "fight4".
        roleCo.anim.Play("fight" + (i + 1).ToString());
        skilling = true;
    }

    public void CauseDamage(Damage damage)
    {
        // A missing target or one already dead receives nothing. The hit is then resolved by the
        // target's own RoleSkillCo.GetHurt.
        if (damage.aim && !damage.aim.GetComponent<RoleCo>().roleAbCo.isDead)
        {
            damage.aim.GetComponent<RoleCo>().roleSkillCo.GetHurt(damage);
        }
    }

    

    /// <summary>
    /// Flashes, records the hit, then absorbs damage with armor before hp. Armor 5 and damage 8
    /// leaves armor 0 and takes 3 hp. Armor 5 and damage 3 leaves armor 2 and hp unchanged. With no
    /// armor, hp drops by the full amount. hp may go negative here, and death is only acted on in
    /// the next Update. After the damage, it calls RoleCo.GetHurtVoid, merges statuses and applies
    /// knockback, in that order.
    /// </summary>
    public void GetHurt(Damage damage)
    {

       
        // Hits on a dead unit are ignored entirely, so lastTimeDamage keeps the last hit taken
        // before death was flagged.
        if (roleCo.roleAbCo.isDead)
        {
            return;
        }
        Flash(); //扣血时闪烁
        lastTimeDamage = damage;

        float finalDamage = 0;
        //扣除护甲与血量
        if (roleCo.roleAbCo.roleAb.armor > 0)
        {

            finalDamage = damage.damage - roleCo.roleAbCo.roleAb.armor;
            if (finalDamage > 0)
            {
                roleCo.roleAbCo.roleAb.armor = 0;
                roleCo.roleAbCo.roleAb.hp -= finalDamage;

            }
            else
            {

                // When armor covers the hit, finalDamage is set back to 0 because hp is not
                // touched.
                finalDamage = 0;
                roleCo.roleAbCo.roleAb.armor -= damage.damage;
            }


        }
        else
        {
            roleCo.roleAbCo.roleAb.hp -= damage.damage;
        }



        roleCo.GetHurtVoid(damage); //被击中时调用

        ChangeStatus(damage); //处理被攻击者状态变化


        BodyStartKnockBack(damage); //身体被击飞

    }

    /// <summary>
    /// Marks the unit dead and, for roles that occupy grid cells, removes this object from every
    /// grid's placeRoleList and sets that grid's haveRole to false. The object is not destroyed
    /// here. A FadeOut started directly, by BodyBreakUp, or by each flying part destroys it when it
    /// ends. DieMustVoid runs last in both branches.
    /// </summary>
    public void Die()
    {
        roleCo.roleAbCo.isDead = true;

        //清除生成的格子信息
        if (roleCo.roleAbCo.roleAbConf.placeGrid)
        {
            for (int i = 0; i < roleCo.roleMoveCo.gridList.Count; i++)
            {
                if (roleCo.roleMoveCo.gridList[i].placeRoleList.Contains(gameObject))
                {
                    roleCo.roleMoveCo.gridList[i].haveRole = false;
                    // Removal happens under the grid's listLock, the same lock
                    // RoleSkillListCo.CallRole takes when adding a summoned role.
                    lock (roleCo.roleMoveCo.gridList[i].listLock)
                    {
                        roleCo.roleMoveCo.gridList[i].placeRoleList.Remove(gameObject);
                    }
                }

            }
        }

        // With the death animation enabled, BodyBreakUp decides on the fade: it starts FadeOut
        // itself when there are no body parts, or each part starts one after it lands.
        if (!dieAnimDisable)
        {
            roleCo.anim.SetBool("die", true);
            //武器和身体爆炸
            BodyBreakUp();
            WeaponBreakUp();
        }

        else
        {
           if(!dieFadeDisable)
            {
                StartCoroutine(FadeOut(1f));
            }
           else
            {
                StartCoroutine(FadeOut(0.1f));
            }
        
          
        }



        roleCo.DieMustVoid();
    }

    /// <summary>
    /// Performs the same grid cleanup as Die and also clears planeRole where it points at this
    /// object. Then it calls DieMustVoid and destroys the object at once, without animation,
    /// scattering or fade.
    /// </summary>
    public void DieDestory()
    {
        roleCo.roleAbCo.isDead = true;

        //清除生成的格子信息
        if (roleCo.roleAbCo.roleAbConf.placeGrid)
        {
            for (int i = 0; i < roleCo.roleMoveCo.gridList.Count; i++)
            {
                if (roleCo.roleMoveCo.gridList[i].placeRoleList.Contains(gameObject))
                {
                    roleCo.roleMoveCo.gridList[i].haveRole = false;
                    lock (roleCo.roleMoveCo.gridList[i].listLock)
                    {
                        roleCo.roleMoveCo.gridList[i].placeRoleList.Remove(gameObject);
                    }
                }
                if (roleCo.roleMoveCo.gridList[i].planeRole == gameObject)
                {
                    roleCo.roleMoveCo.gridList[i].planeRole = null;
                }
            }
        }
        roleCo.DieMustVoid();
        Destroy(gameObject);

    }






    /// <summary>
    /// For each incoming status whose type is already present, the existing entry keeps the longer
    /// statusTime and adds the statusNum. For example, existing time 2 and num 1 plus incoming time
    /// 3 and num 2 gives time 3 and num 3. A new type is added as the Damage's own RoleStatus
    /// object and gets its visual effect, so effects are spawned only once per status type.
    /// </summary>
    public void ChangeStatus(Damage damage)
    {
        for (int i = 0; i < damage.roleStatusList.Count; i++)
        {
            if (roleCo.roleAbCo.roleStatusList.Any(_status => _status.roleStatusType == damage.roleStatusList[i].roleStatusType))
            {
                var existingStatus = roleCo.roleAbCo.roleStatusList.FirstOrDefault(_status => _status.roleStatusType == damage.roleStatusList[i].roleStatusType);
                existingStatus.statusTime = Mathf.Max(existingStatus.statusTime, damage.roleStatusList[i].statusTime);
                existingStatus.statusNum += damage.roleStatusList[i].statusNum;
            }
            else
            {
                roleCo.roleAbCo.roleStatusList.Add(damage.roleStatusList[i]);
                GenStatusGo(damage.roleStatusList[i]);
            }
        }
    }



    //生成状态附带物
    public void GenStatusGo(RoleStatus roleStatus)
    {
        // Only the 黄油 status spawns an effect, and only on roles without the 防控 special type. The
        // pooled effect is attached under roleRole at this position, and its sorting order is
        // derived from the y position through ChangeSortOnlyY.
        if (roleStatus.roleStatusType == RoleStatusType.黄油 && !roleCo.roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.防控))
        {
            GameObject butterVfx = PoolMgr.Instance.GetObj(Resources.Load<GameObject>("SpecialVFX/黄油特效/黄油特效"));
            butterVfx.transform.parent = roleCo.roleRole.transform;
            butterVfx.transform.position = transform.position;
            butterVfx.transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = roleCo.roleWeaponCo.ChangeSortOnlyY(transform.position.x, transform.position.y); ;
            butterVfx.name = "黄油特效";
        }
    }



    #region 图形特效




    //角色和武器闪烁效果
    public void Flash()
    {
        // The block and renderer are fetched once and cached. GetPropertyBlock then copies the
        // renderer's current values into mpb, so properties other than the fill values are kept.
        if (mpb == null) mpb = new MaterialPropertyBlock();
        if (meshRenderer == null) meshRenderer = roleCo.rolePlayer.GetComponent<MeshRenderer>();

        meshRenderer.GetPropertyBlock(mpb);
        StartCoroutine(FlashRoutine());


    }

    /// <summary>
    /// Runs one cycle: a white fill at phase 0.7 for 0.1 s, then phase 0 for 0.1 s. Several hits
    /// close together start parallel routines that share the same mpb.
    /// </summary>
    IEnumerator FlashRoutine()
    {
        int flashCount = 1;
        

        int fillPhase = Shader.PropertyToID("_FillPhase");
        int fillColor = Shader.PropertyToID("_FillColor");
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        for (int i = 0; i < flashCount; i++)
        {

            mpb.SetColor(fillColor, Color.white);
            mpb.SetFloat(fillPhase, 0.7f);
            meshRenderer.SetPropertyBlock(mpb);
            yield return wait;

            mpb.SetFloat(fillPhase, 0);
            meshRenderer.SetPropertyBlock(mpb);
            yield return wait;
        }

        yield return null;
    }

    //抛物线抛出并旋转函数
    IEnumerator ParabolaFly(GameObject aim, Vector3 startPos, Vector3 endPoint, float rotationAngle)
    {
        // Moves a body part along the curve over 0.8 s of unpaused time. elapsed only advances
        // when the game is not paused, so a pause freezes the part in place.
        float duration = 0.8f;
        float elapsed = 0f; // 已经过的时间

        while (elapsed < duration)
        {
            if (!GameMgr.instance.isGamePaused)
            {
                float t = elapsed / duration;
                Vector3 currentPosition = CalculateParabolaPoint(startPos, endPoint, t);
                aim.transform.position = currentPosition;

                // Only Spine part renderers are re-sorted by position and switched between
                // sprite-mask modes as they fly.
                if (aim.GetComponent<SkeletonPartsRenderer>())
                {
                    aim.GetComponent<SkeletonPartsRenderer>().MeshRenderer.sortingOrder = roleCo.roleWeaponCo.ChangeSortOnlyY(aim.transform.position.x, aim.transform.position.y);
                    Grid _grid = GridMgr.instance.GetGridByPos(aim.transform.position);
                    if (_grid != null)
                    {
                        // A part that has crossed into another grid row than the unit's own grid
                        // stops interacting with sprite masks. Within the same row it takes that
                        // grid's mask setting.
                        if (_grid.gridPos.y != roleCo.roleMoveCo.grid.gridPos.y)
                        {
                            roleCo.roleMoveCo.ChangeMaskInteraction(SpriteMaskInteraction.None, aim);
                        }

                        else
                        {
                            roleCo.roleMoveCo.GridChangeMaskInteraction(_grid, aim);
                        }

                    }
                }

                // The z rotation grows linearly from 0 to rotationAngle while the existing y
                // rotation is kept.
                float currentRotationAngle = Mathf.Lerp(0f, rotationAngle, t);
                aim.transform.rotation = Quaternion.Euler(0f, aim.transform.eulerAngles.y, currentRotationAngle);

                elapsed += Time.deltaTime;
            }

            yield return null;
        }

        // 确保物体到达最终位置

        aim.transform.position = endPoint;
        // The loop stops on time rather than on t reaching 1, so the part is snapped to the exact
        // end point and angle.
        aim.transform.rotation = Quaternion.Euler(0f, aim.transform.eulerAngles.y, rotationAngle); // 旋转角度

        // Each landed part starts a 1 s FadeOut; the first to end destroys the whole unit.
        StartCoroutine(FadeOut(1f));
    }

    // 计算抛物线上的一个点
    Vector3 CalculateParabolaPoint(Vector3 start, Vector3 end, float t)
    {
        // 向上抬升高度
        float yOffset = 2.0f; // 抬升高度,控制抛物线最高点
        // Quadratic Bézier curve whose control point is 4 units (twice yOffset) above start.
        // Because callers keep start and end at the same height, the peak at t = 0.5 is 0.25·start
        // + 0.5·control + 0.25·end, which is 2 units up, equal to yOffset.
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float ut = u * t;

        // 调整控制点：抬高起点
        Vector3 controlPoint = start + Vector3.up * (yOffset * 2.0f);

        // 返回新的抛物线路径点
        return uu * start + 2 * ut * controlPoint + tt * end;
    }

    //身体散开
    public void BodyStartKnockBack(Damage damage)
    {
        // Requires a main body part. The direction of the push depends on the attacker's x
        // position: an attacker at or to the right of this unit pushes it left, and one to its
        // left pushes it right. Without an attacker, a "team1" tag pushes left and a "team2" tag
        // pushes right, and any other tag gets no push.
        if (roleBody.roleMainBodyPart)
        {
            if ((damage.attacker != null && damage.attacker.transform.position.x
                >= transform.position.x) || (damage.attacker == null && tag == "team1"))
            {
                // Distance is a random float between 0 and knockBack, applied over 0.3 s.
                StartCoroutine(Knockback(roleBody.roleMainBodyPart, -UnityEngine.Random.Range(0, damage.knockBack), 0.3f));
            }
            else if ((damage.attacker != null && damage.attacker.transform.position.x
                < transform.position.x) || (damage.attacker == null && tag == "team2"))
            {
                StartCoroutine(Knockback(roleBody.roleMainBodyPart, UnityEngine.Random.Range(0, damage.knockBack), 0.3f));
            }

           
        }

    }


    IEnumerator Knockback(GameObject target, float knockbackDistance, float duration)
    {
        float elapsed = 0f; 
        // Example with roleWeight 1: a push of -3 ends 2 units to the left, and a push of -0.5
        // ends at 0 with no movement.
        Vector3 initialPosition = target.transform.position; 
        // roleWeight shortens the push in either direction, and never turns it around.
        Vector3 targetPosition = initialPosition + new Vector3(knockbackDistance < 0 ? Mathf.Min(0, knockbackDistance + roleCo.roleAbCo.roleAbConf.roleWeight) : Mathf.Max(0,knockbackDistance - roleCo.roleAbCo.roleAbConf.roleWeight), 0f, 0f); 

        // The part and this unit's root are moved together along the same line. The loop exits
        // early if the unit dies mid-push, and then nothing is snapped.
        while (elapsed < duration && !roleCo.roleAbCo.isDead)
        {
            float t = elapsed / duration;
            var temp = Vector3.Lerp(initialPosition, targetPosition, t);
            target.transform.position = temp;
            transform.position = temp;
            yield return null;
            // elapsed is increased after the yield, so the first frame draws t = 0.
            elapsed += Time.deltaTime;
        }

        elapsed = 0;
        if (!roleCo.roleAbCo.isDead)
        {
            target.transform.position = targetPosition;
            // After the root takes the end position, the main part is reset to its parent's origin
            // so it lines up with the root again.
            target.transform.localPosition = new Vector3(0, 0, 0);
            transform.position = targetPosition;
        }
           
        

    }



    //身体爆炸
    public void BodyBreakUp()
    {
        // With body parts present, it moves each one to the "Temp" sorting layer and throws it 1
        // to 8 units away from the side of the last attacker, with a random tilt of up to 90°
        // either way. The direction follows the same rule as BodyStartKnockBack, using
        // lastTimeDamage. With no parts, it fades the whole skeleton over 1 s instead.
        if (roleBody.roleBodyPartList.Count != 0)
        {

            bodyBreaking = true;

            for (int i = 0; i < roleBody.roleBodyPartList.Count; i++)
            {
                if (roleBody.roleBodyPartList[i].GetComponent<SkeletonRenderer>())
                {
                    roleBody.roleBodyPartList[i].GetComponent<SkeletonRenderer>().meshRenderer.sortingLayerName = "Temp";
                }
                else if (roleBody.roleBodyPartList[i].GetComponent<SkeletonPartsRenderer>())
                {
                    roleBody.roleBodyPartList[i].GetComponent<SkeletonPartsRenderer>().meshRenderer.sortingLayerName = "Temp";
                }
                else if (roleBody.roleBodyPartList[i].GetComponent<SpriteRenderer>())
                {
                    roleBody.roleBodyPartList[i].GetComponent<SpriteRenderer>().sortingLayerName = "Temp";
                }

                if ((lastTimeDamage.attacker != null && lastTimeDamage.attacker.transform.position.x
                   >= transform.position.x) || (lastTimeDamage.attacker == null && tag == "team1"))
                    StartCoroutine(ParabolaFly(roleBody.roleBodyPartList[i], roleBody.roleBodyPartList[i].transform.position, roleBody.roleBodyPartList[i].transform.position + new Vector3(UnityEngine.Random.Range(-8f, -1f), 0f, 0f), UnityEngine.Random.Range(-90f, 90f)));
                else if ((lastTimeDamage.attacker != null && lastTimeDamage.attacker.transform.position.x
                < transform.position.x) || (lastTimeDamage.attacker == null && tag == "team2"))
                {
                    StartCoroutine(ParabolaFly(roleBody.roleBodyPartList[i], roleBody.roleBodyPartList[i].transform.position, roleBody.roleBodyPartList[i].transform.position + new Vector3(UnityEngine.Random.Range(1f, 8f), 0f, 0f), UnityEngine.Random.Range(-90f, 90f)));

                }




            }

            roleCo.roleMoveCo.GridChangeMaskInteraction();
        }
        else
        {
            StartCoroutine(FadeOut(1f));
        }


    }

    //武器爆炸
    public void WeaponBreakUp()
    {
        // Destroyed or missing entries are skipped. Every remaining weapon gets DropWeapon.
        for (int i = roleCo.roleWeaponCo.roleWeaponList.Count - 1; i >= 0; i--)//重置武器动画
        {
            if (roleCo.roleWeaponCo.roleWeaponList[i])
            {
                roleCo.roleWeaponCo.roleWeaponList[i].GetComponent<WeaponCo>().DropWeapon();
            }

        }
    }

    /// <summary>
    /// On each unpaused frame, sets the skeleton's alpha to (duration − elapsed) / duration and
    /// keeps its RGB. With duration 1 and 0.25 s elapsed, alpha is 0.75. Pausing holds the current
    /// alpha. At the end, the sprite-mask interaction is cleared and the whole GameObject is
    /// destroyed.
    /// </summary>
    public IEnumerator FadeOut(float duration)
    {
        float elapsed = 0f; // 已经过的时间

        while (elapsed < duration)
        {
            if (!GameMgr.instance.isGamePaused)
            {
                SkeletonMecanim SM = roleCo.rolePlayer.GetComponent<SkeletonMecanim>();
                Color end = new Color(SM.skeleton.GetColor().r, SM.skeleton.GetColor().g, SM.skeleton.GetColor().b, (duration - elapsed) / duration);

                SM.skeleton.SetColor(end);
                elapsed += Time.deltaTime;
            }
            yield return null;
        }
        roleCo.roleMoveCo.ChangeMaskInteraction(SpriteMaskInteraction.None);
        Destroy(gameObject);
    }


    //开启动画
    public void PlayVFX(GameObject _go)
    {
        // Activates the root and its direct children and plays any ParticleSystem on them.
        // Grandchildren are not touched.
        _go.SetActive(true);
        if (_go.GetComponent<ParticleSystem>())
        {
            _go.GetComponent<ParticleSystem>().Play();
        }
        foreach (Transform child in _go.transform) 
        {
            child.gameObject.SetActive(true);
            if (child.gameObject.GetComponent<ParticleSystem>())
            {
                child.gameObject.GetComponent<ParticleSystem>().Play();
            }
        }

        
    }

    //关闭动画
    public void StopVFX(GameObject _go)
    {
        // Deactivates only the direct children that carry a ParticleSystem, then the root itself,
        // which hides the rest along with it.
        foreach (Transform child in _go.transform)
        {
            if (child.gameObject.GetComponent<ParticleSystem>())
            {
                child.gameObject.SetActive(false);
            }
        }
        _go.SetActive(false);
    }

    //关闭自身动画
    public void StopAllVFX()
    {
        // GetComponentInChildren returns only the first active ParticleSystem, searching this
        // object first, so any other systems keep playing.
        ParticleSystem particleSystem = GetComponentInChildren<ParticleSystem>();
        if(particleSystem)
        {
            particleSystem.Stop();
        }
    }


    //换肤函数
    public void ChangeAllSkin(string _skinName)
    {
        SkeletonMecanim SM = roleCo.rolePlayer.GetComponent<SkeletonMecanim>();

        // Asking for the skin already set does nothing. Otherwise the new skin name is stored and
        // the skeleton is reinitialized with overwrite, which rebuilds it with that skin.
        if (_skinName == SM.initialSkinName) return;
        SM.initialSkinName = _skinName;
        SM.Initialize(true);
    }


    #endregion
}

/// <summary>
/// Carries one hit from attacker to aim. attacker may be null, and knockback direction then falls
/// back to the target's tag. knockBack is the upper bound of a random push that the target's
/// roleWeight later reduces.
/// </summary>
[System.Serializable]
public class Damage
{
    [SerializeField] public GameObject attacker;
    [SerializeField] public GameObject aim;
    [SerializeField] public float damage;
    [SerializeField] public float knockBack;
    [SerializeField] public DamageType damageType;
    /// <summary>
    /// Stays empty when the constructor without statuses is used.
    /// </summary>
    [SerializeField] public List<RoleStatus> roleStatusList = new List<RoleStatus>(); //此技能附带状态

    //无状态
    public Damage(GameObject attacker, GameObject aim, float damage, float knockBack, DamageType damageType)
    {
        this.attacker = attacker;
        this.aim = aim;
        this.damage = damage;
        this.knockBack = knockBack;
        this.damageType = damageType;
    }


    //有状态
    public Damage(GameObject attacker, GameObject aim, float damage, float knockBack, DamageType damageType, List<RoleStatus> roleStatusList)
    {
        this.attacker = attacker;
        this.aim = aim;
        this.damage = damage;
        this.knockBack = knockBack;
        this.damageType = damageType;
        // Each status is copied with new RoleStatus, so stacking on the target in ChangeStatus
        // changes these copies and not the caller's list.
        this.roleStatusList = new List<RoleStatus>();
        for (int i = 0; i < roleStatusList.Count; i++)
        {
            this.roleStatusList.Add(new RoleStatus(roleStatusList[i]));
        }
    }

}
#region 角色身体
/// <summary>
/// roleMainBodyPart is what Knockback moves. roleBodyPartList holds the pieces thrown on death, and
/// an empty list makes death fade instead.
/// </summary>
[System.Serializable]
public class RoleBody
{
    [SerializeField] public GameObject roleMainBodyPart = null;
    [SerializeField] public List<GameObject> roleBodyPartList;
}
#endregion
