/*
 * Moves a pooled projectile from its launch point toward a target each frame while the game runs,
 * either in a straight line or along a lerped arc, and then resolves the hit. Init must run after
 * damage and bullet are assigned, because it reads the launch point, attacker and aim to fix the
 * row, target position, aim tag and flight duration. Trigger contacts only record a candidate role
 * in TriggerBool and hittedRole. JudgeHit, called during each flight step, turns that contact,
 * arrival or the end of the arc into single-target damage, an area burst or a friendly forced
 * attack. Every resolution path ends in DestroyBullet, which resets the visuals and hands the
 * object back to the pool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BulletCo : MonoBehaviour 
{
    #region 变量
    /// <summary>
    /// Holds the attacker, the aim and the damage values. The aim may be null, in which case Init
    /// derives the opposing tag from the attacker.
    /// </summary>
    public Damage damage;

    public Bullet bullet;
    public GameObject bulletGo;

    public bool hitted;
    /// <summary>
    /// Grid row (gridPos.y) the shot belongs to. JudgeHittedRole rejects roles outside it unless 跨行
    /// is allowed.
    /// </summary>
    public float row;

    public Vector3 startPos;
    public Vector3 targetPos;
    
    /// <summary>
    /// Tag of the side this shot may hit. OnTriggerEnter compares colliders against it.
    /// </summary>
    public string aimTag;

    /// <summary>
    /// Reach allowances checked by JudgeHittedRole: 跨行, 飞行, 地面 and 平台.
    /// </summary>
    public List<SkillAimDisType> skillAimDisTypeList;

    public Animator anim;

    public GameObject hitVFX;

    public AudioType hitAudioType;

    public float jumpTime; //子弹飞行多久
    public float jumpTimer; //子弹已经飞行了多久

    public bool parabolaOver; //抛物线是否结束
    public bool parabolaIsDown; //抛物线是否在下行阶段

    /// <summary>
    /// Latched by OnTriggerEnter on the first valid contact, so later contacts are ignored until
    /// Init clears it.
    /// </summary>
    public bool TriggerBool;
    public bool hitGroundTriggerBool;

    public GameObject hittedRole;
    /// <summary>
    /// True when the recorded contact came through the 胆小菇之梦 friendly path rather than the aimTag
    /// path.
    /// </summary>
    public bool hitFriend;
    #endregion

    #region 基础
    public void Start() 
    {
        
    }

    /// <summary>
    /// Flight advances only while the game is started, unpaused and not ended. isTrace bullets are
    /// not moved here.
    /// </summary>
    private void Update() {
        if(GameMgr.instance.isGameStarted && !GameMgr.instance.isGamePaused && !GameMgr.instance.isGameEnd) {
            if(!bullet.isTrace) {
                BulletNormalFly();
            }
        }
    }

    /// <summary>
    /// Resets the per-shot state of a reused bullet and derives its flight from bullet and damage.
    /// Call it after both are set and before the first Update.
    /// </summary>
    public void Init() {
        TriggerBool = false;
        hitGroundTriggerBool = false;
        hitted = false;
        hittedRole = null;

        parabolaOver = false;
        parabolaIsDown = false;

        startPos = bullet.launchPoint.transform.position;
        // Child 0 is the visible body. Its Animator, if present, drives the fly and hit states.
        bulletGo = transform.GetChild(0).gameObject;
        anim = bulletGo.GetComponent<Animator>();

        bulletGo.SetActive(true);

        if(hitVFX != null) 
        {
            hitVFX.SetActive(false);
        }

        if(anim) {
            anim.Play("fly");
        }

        // The row comes from the bullet's grid point when it has one, otherwise from the
        // attacker's first occupied grid.
        if(bullet.gridPoint != null) {
            row = GridMgr.instance.GetGridByPos(bullet.gridPoint.transform.position).gridPos.y;
        } else {
            row = damage.attacker.GetComponent<RoleCo>().roleMoveCo.gridList[0].gridPos.y;
        }

        GetTargetPos();
        
        if(damage.aim) {
            aimTag = damage.aim.tag;
        } else {
            if(damage.attacker.tag == "team1") {
                aimTag = "team2";
            } else {
                aimTag = "team1";
            }
        }

        // Duration in parabolaFly's timer units, equal to distance plus 5. For example, a target 7
        // units away gives jumpTime 12.
        jumpTime = Vector3.Distance(targetPos, bullet.launchPoint.transform.position) + 5f; //子弹飞行时间
        jumpTimer = 0; //子弹已经飞行了多久

        FaceToAim();
    }

    /// <summary>
    /// There are three cases. Appointed bullets fly flyDis along the direction to targetPoint.
    /// Straight shots, or arcs with no live aim, fly flyDis along x (+x for team1, -x for team2).
    /// Arcs with a live aim end at the aim's rolePlayer position.
    /// </summary>
    public void GetTargetPos() {
        if(!bullet.isAppoint) {
            if(!bullet.isParabola || damage.aim == null || (damage.aim && damage.aim.GetComponent<RoleCo>().roleAbCo.isDead)) {
                if(damage.attacker.tag == "team1") {
                    // Arcs measure from the attacker, straight shots from the bullet itself. For
                    // example, a team1 straight shot at x=2 with flyDis 8 targets x=10.
                    Vector3 pos = bullet.isParabola ? damage.attacker.transform.position : transform.position;
                    targetPos = pos + new Vector3(bullet.flyDis, 0, 0);
                } else if(damage.attacker.tag == "team2") {
                    Vector3 pos = bullet.isParabola ? damage.attacker.transform.position : transform.position;
                    this.targetPos = pos - new Vector3(bullet.flyDis, 0, 0);
                }
            } else if(damage.aim) {
                targetPos = damage.aim.GetComponent<RoleCo>().rolePlayer.transform.position;
            }
        } else {
            if(bullet != null) {
                // For example, start (0,0,0), targetPoint (3,4,0) and flyDis 10 give (6,8,0).
                this.targetPos = startPos + (bullet.targetPoint.transform.position - startPos).normalized * bullet.flyDis;
            }
        }
    }

    /// <summary>
    /// Sets yaw 0 when the target is at or right of the bullet and -180 when it is left, mirroring
    /// the bullet toward the target.
    /// </summary>
    public void FaceToAim() {
        if(transform.position.x <= targetPos.x) {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 0, transform.localEulerAngles.z);
        } else {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, -180, transform.localEulerAngles.z);
        }
    }

    #endregion

    #region 子弹飞行逻辑

    /// <summary>
    /// Straight shots step toward targetPos at bullet.speed units per second. Arcs go through
    /// parabolaFly.
    /// </summary>
    public void BulletNormalFly() {
        if(!hitted) {
            if(!bullet.isParabola) {
                transform.position = Vector3.MoveTowards(transform.position, targetPos, bullet.speed * Time.deltaTime);
            } else {
                //检测还有效
                if(damage.aim && damage.aim.GetComponent<RoleCo>() && !(damage.aim.GetComponent<RoleCo>().roleAbCo.isDead) && 
                !bullet.isAppoint) {
                    // When the live aim is within flyDis and targetPos already lies within 0.1 of
                    // it, targetPos snaps to the aim's current position so the arc follows small
                    // moves. Otherwise the arc keeps its fixed end.
                    if(Vector3.Distance(transform.position, damage.aim.transform.position) <= bullet.flyDis) {
                        if(Vector3.Distance(targetPos, damage.aim.transform.position) <= 0.1f) {                                
                            targetPos = damage.aim.transform.position;
                            parabolaFly(startPos, damage.aim.transform.position);
                        } else {
                            parabolaFly(startPos, targetPos);
                        }
                    } else {
                        parabolaFly(startPos, targetPos);
                    }
                } else {
                    parabolaFly(startPos, targetPos);
                }
            }

            // Runs every frame until hitted is set, so a trigger contact is acted on in the next
            // flight step.
            JudgeHit();
        }
    }

    public void parabolaFly(Vector3 startPos, Vector3 endPos) //三维物体竖直平面上x,y轴的抛物线运动
    {
        // The timer advances at twice the bullet speed, so progress dis reaches 1 after jumpTime /
        // (2 * speed) seconds.
        jumpTimer += Time.deltaTime * bullet.speed * 2;

        float dis = jumpTimer / jumpTime; //子弹飞行进度
        // height = t(1 - t/T) peaks at T/4 when t = T/2. For example, jumpTime 12 gives a peak 3
        // units above the straight line at mid-flight.
        float height = jumpTimer * (1 - dis); //根据子弹已飞行的时间计算出子弹运动的轨迹是先增后减，这是限制这种轨迹的比率值

        Vector3 pos = Vector3.Lerp(startPos, endPos, dis) + height * Vector3.up; //按照进度计算子弹轨迹
        // The angle is taken from the old position to the new one before moving, so it follows the
        // direction of travel.
        float angle = (Mathf.Atan2(pos.y - transform.position.y, pos.x - transform.position.x) * 180) / Mathf.PI; //计算此刻下的轨迹角度
        transform.position = pos;

        //飞行过半后进入下行阶段
        if(jumpTime * 0.5f <= jumpTimer) {
            parabolaIsDown = true;
        } else {
            parabolaIsDown = false;
        }

        //让物体自己的朝向跟随角度变化
        float rotateSpeed = 5;
        float angleBodySort; //子弹贴图进行调整
        // When flying left, the angle is mirrored as 180 - angle to match the flipped yaw that
        // FaceToAim sets.
        if(transform.position.x <= targetPos.x) {
            angleBodySort = angle;
        } else {
            angleBodySort = 180 - angle;
        }
        
        Quaternion aimRotation = Quaternion.Euler(
            transform.localEulerAngles.x,
            transform.localEulerAngles.y,
            angleBodySort);

        // Eases toward the path angle at a rate of 5 per second instead of snapping.
        transform.localRotation = Quaternion.Lerp(transform.localRotation, aimRotation, Time.deltaTime * rotateSpeed);

        // Only in the down phase, the arc ends once it passes endPos horizontally in its travel
        // direction or drops below endPos.y.
        if(endPos.x > startPos.x && parabolaIsDown) {
            if(transform.position.x > endPos.x || transform.position.y < endPos.y) {
                parabolaOver = true;                    
            } 
        } else if(endPos.x <= startPos.x && parabolaIsDown) {
            if(transform.position.x < endPos.x || transform.position.y < endPos.y) {
                parabolaOver = true;                    
            } 
        }
    }

    /// <summary>
    /// Straight non-appointed shots count as arrived on x alone. All others use full 3D distance to
    /// targetPos.
    /// </summary>
    public void JudgeHit() {
        float dis;

        if(!bullet.isParabola && !bullet.isAppoint) {
            dis = Mathf.Abs(transform.position.x - targetPos.x);
        } else {
            dis = Vector3.Distance(transform.position, targetPos);
        }

        // Resolution starts on arrival within 0.1, on a recorded contact for non-area bullets, or
        // at the end of the arc. Area bullets ignore contact and burst only on arrival or at the
        // end of the arc.
        if(dis < 0.1f || (TriggerBool && !bullet.isBoom) || parabolaOver) 
        {
            // A contact whose role has died since entry falls through to the no-target branch.
            if(TriggerBool && !hittedRole.GetComponent<RoleCo>().roleAbCo.isDead) {
                //友军被攻击
                if(hitFriend && GameMgr.instance.gameModeList.Contains(GameMode.胆小菇之梦)) {
                    hitted = true;
                    hittedRole.GetComponent<RoleCo>().ForceAttack();
                    BulletPlayAnim();
                } else {
                    hitted = true;
                    // Retargets the damage to the role actually touched.
                    damage.aim = hittedRole;
                    BulletHitted(damage);
                }
            } else {
                // With no live contact, area bullets still burst where they are, while plain
                // bullets return to the pool.
                if(bullet.isBoom) {
                    hitted = true;
                    BulletHitted(damage);
                } else {
                    hitted = true;
                    DestroyBullet();
                }
            }
        }
    }

    /// <summary>
    /// Single-target bullets apply the damage as given. Area bullets apply a copy to every living
    /// opposing role within boomDis that also passes JudgeHittedRole. Both then play the hit
    /// presentation.
    /// </summary>
    public void BulletHitted(Damage damage) {
        if(!bullet.isBoom) {
            CauseDamage(damage);
        } else {
            List<GameObject> hittedRoleList = new List<GameObject>();
            List<GameObject> allRoleList = new List<GameObject>();

            // An attacker tagged neither team1 nor team2 leaves the list empty, so the burst hits
            // no one.
            if(damage.attacker.tag == "team1") {
                allRoleList = FightMgr.Instance.team2.teamRoleList;
            } else if (damage.attacker.tag == "team2") {
                allRoleList = FightMgr.Instance.team1.teamRoleList;
            }

            foreach (GameObject role in allRoleList)
            {
                if(role == null || role.GetComponent<RoleCo>().roleAbCo.isDead) {
                    continue;
                }

                if(JudgeHittedRole(role) && Vector3.Distance(transform.position, role.transform.position) < bullet.boomDis) {
                    hittedRoleList.Add(role);
                }
            }

            for (int i = 0; i < hittedRoleList.Count; i++)
            {
                // Each target gets its own Damage so the aim is set per role. All other fields
                // come from the original.
                Damage hitDamage = new Damage(damage.attacker, hittedRoleList[i], damage.damage, damage.knockBack, damage.damageType, damage.roleStatusList);
                CauseDamage(hitDamage);
            }
        }

        BulletPlayAnim();
    }

    /// <summary>
    /// Prefers an animator 'hit' state, then the hitVFX object, each with hit audio and a pool
    /// return after 0.5 s. With neither, the bullet returns at once.
    /// </summary>
    public void BulletPlayAnim() {
        if(anim) {
            int hitStateHash = Animator.StringToHash("hit");

            bool hasHitState = anim.HasState(0, hitStateHash);

            if(hasHitState) {
                anim.SetTrigger("hit");
                AudioMgr.Instance.PlayAudio(hitAudioType);
                StartCoroutine(ToolMgr.Instance.RunActionIESecond(0.5f, DestroyBullet));
            } else {
                if(hitVFX != null) {
                    PlayVFX(hitVFX);
                    bulletGo.SetActive(false);
                    AudioMgr.Instance.PlayAudio(hitAudioType);

                    StartCoroutine(ToolMgr.Instance.RunActionIESecond(0.5f, DestroyBullet));
                } else {
                    DestroyBullet();
                }
            }
        } else {
            if(hitVFX != null) 
            {
                PlayVFX(hitVFX);
                bulletGo.SetActive(false);
                AudioMgr.Instance.PlayAudio(hitAudioType);

                StartCoroutine(ToolMgr.Instance.RunActionIESecond(0.5f, DestroyBullet));
            }
            else
            {
                DestroyBullet();
            }
        }
    }

    /// <summary>
    /// Routes through the attacker's skill component while the attacker exists and is alive.
    /// Otherwise it applies the hit directly to the aim, so damage still lands after the shooter
    /// dies.
    /// </summary>
    public void CauseDamage(Damage damage) {
        if(damage.attacker && !damage.attacker.GetComponent<RoleCo>().roleAbCo.isDead) {
            damage.attacker.GetComponent<RoleCo>().roleSkillCo.CauseDamage(damage);
        } else {
            damage.aim.GetComponent<RoleCo>().roleSkillCo.GetHurt(damage);
        }
    }

    /// <summary>
    /// Parks the bullet at (-100,-100), rewinds the body to 'fly', reshows the body hidden on the
    /// VFX path, then pushes the object to the pool.
    /// </summary>
    public void DestroyBullet() {
        if(!gameObject) {
            return;
        }

        transform.position = new Vector3(-100, -100, 0);

        if(anim) {
            anim.Play("fly");
        }

        if(hitVFX) {
            bulletGo.SetActive(true);
            StopVFX(hitVFX);
        }

        parabolaOver = false;
        bulletGo.transform.localEulerAngles = new Vector3(0, 0, 0);
        // Cancels any pending delayed DestroyBullet started on this component before the object is
        // pooled.
        StopAllCoroutines();
        CancelInvoke();
        StartCoroutine(PoolMgr.Instance.PushobjIE(gameObject));
    }
    #endregion

    #region 碰撞检测
    /// <summary>
    /// Empty virtual hooks that OnTriggerEnter and OnTriggerExit call with the other object.
    /// </summary>
    public virtual void TriggerEnter(GameObject other) {

    }

    public virtual void TriggerExit(GameObject other) {

    }

    /// <summary>
    /// Records at most one contact per shot: a placed, living, in-reach role matching aimTag. Under
    /// 胆小菇之梦, any such role with another tag that is not the attacker also qualifies and is marked
    /// friendly.
    /// </summary>
    private void OnTriggerEnter(Collider other){
        if(GameMgr.instance.gameModeList.Contains(GameMode.胆小菇之梦)) {
            if(other.tag != aimTag && other.gameObject != damage.attacker && other.GetComponent<RoleCo>()
            && !other.gameObject.GetComponent<RoleCo>().roleAbCo.isDead && other.GetComponent<RoleCo>().isPlaced
            && JudgeHittedRole(other.gameObject) && !TriggerBool ) {
                TriggerBool = true;
                hittedRole = other.gameObject;
                hitFriend = true;
            }
        }

        if(other.tag == aimTag && !other.gameObject.GetComponent<RoleCo>().roleAbCo.isDead && other.GetComponent<RoleCo>().isPlaced
        && JudgeHittedRole(other.gameObject) && !TriggerBool) {
            TriggerBool = true;
            hittedRole = other.gameObject;
            hitFriend = false;
        }

        // Called for every contact, whether or not it was recorded.
        TriggerEnter(other.gameObject);
    }

    void OnTriggerExit(Collider other) {
        TriggerExit(other.gameObject);
    }

    public bool JudgeHittedRole(GameObject role) { //判断目标是否在物体的攻击范围内
        // Starts true, and each missing allowance can veto. It rejects roles off the row unless
        // 跨行, 飞行 roles unless 飞行, 地面 roles unless 地面, and 平台 roles standing on a plane unless 平台.
        bool toReturn = true;
        if(!skillAimDisTypeList.Contains(SkillAimDisType.跨行)) {
            // Null grid entries are skipped. Matching any one occupied grid in the row is enough.
            if(!role.GetComponent<RoleCo>().roleMoveCo.gridList.Any(_grid => _grid != null && _grid.gridPos.y == row)) {
                toReturn = false;
            }
        }

        if(!skillAimDisTypeList.Contains(SkillAimDisType.飞行)) {
            if(role.GetComponent<RoleCo>().roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.飞行)) {
                toReturn = false;
            }
        }

        if(!skillAimDisTypeList.Contains(SkillAimDisType.地面)) {
            if(role.GetComponent<RoleCo>().roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.地面)) {
                toReturn = false;
            }
        }

        if(!skillAimDisTypeList.Contains(SkillAimDisType.平台)) {
            if(role.GetComponent<RoleCo>().roleAbCo.roleAb.roleSpecialTypeList.Contains(RoleSpecialType.平台)) {
                if(role.GetComponent<RoleCo>().roleAbCo.roleOnPlane != null) {
                    toReturn = false;
                }
            }
        }
        
        return toReturn;
    }

    #endregion

    #region VFX表现
    /// <summary>
    /// Activates the root and each direct child, restarting any ParticleSystem on them. Deeper
    /// descendants are not touched.
    /// </summary>
    public void PlayVFX(GameObject _go) {
        _go.SetActive(true);

        if(_go.GetComponent<ParticleSystem>()) {
            _go.GetComponent<ParticleSystem>().Play();
        }

        foreach(Transform tran in _go.transform) {
            tran.gameObject.SetActive(true);

            if(tran.gameObject.GetComponent<ParticleSystem>()) {
                tran.gameObject.GetComponent<ParticleSystem>().Play();
            }
        }
    }

    /// <summary>
    /// Deactivates only children that carry a ParticleSystem, then the root.
    /// </summary>
    public void StopVFX(GameObject _go) {
        foreach(Transform tran in _go.transform) {
            if(tran.gameObject.GetComponent<ParticleSystem>()) {
                tran.gameObject.SetActive(false);
            }
        }     

        _go.SetActive(false);
    }

    #endregion
}
