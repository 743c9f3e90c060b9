/*
 * Drives one spawned weapon, whose first child is the visible weapon object. Per-frame work runs
 * in WeaponUpdate only while the game runs and the owner is alive and placed, and several hooks
 * are virtual and empty here. DropWeapon detaches the weapon, throws it along a parabola away from
 * the last attacker, then fades it out and destroys it. After a drop, owner and roleWeaponBody are
 * null and the owner's slot and list no longer reference the weapon.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using static RoleAbCo;

public class WeaponCo : MonoBehaviour
{
    /// <summary>
    /// RoleWeaponCo reads its weapon type and skill.
    /// </summary>
    public WeaponConf weaponConf;
    public GameObject weapon;
    public GameObject owner;
    public RoleWeaponBody roleWeaponBody;
    public Animator anim;
    /// <summary>
    /// Grid the weapon was dropped from; during flight, cells in a different row turn masking off.
    /// </summary>
    protected Grid endGrid;
    public SkeletonMecanim SM;
    /// <summary>
    /// Throw origin for a drop with no recorded damage.
    /// </summary>
    private Vector3 startDropPos;

    // Start is called before the first frame update
    public virtual void Start()
    {
        // The visible weapon must be the first child.
        weapon = transform.GetChild(0).gameObject;
        // Runs the empty-by-default hook before the Animator is looked up.
        EquipWeapon();
        if (weapon.GetComponent<Animator>())
        {
            anim = weapon.GetComponent<Animator>();
        }
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // A dropped weapon has no owner, so it stops updating here.
        if (GameMgr.instance.isGameStarted && !GameMgr.instance.isGamePaused && !GameMgr.instance.isGameEnd && owner &&
            !owner.GetComponent<RoleCo>().roleAbCo.isDead && owner.GetComponent<RoleCo>().isPlaced)
        {
            WeaponUpdate();
        }
    }

    public void Init()
    {
        
    }

    public virtual void WeaponUpdate() 
    {
        if (!owner)
        {
            // Without an owner the order uses y only: at y = 2 it is -1000.
            weapon.GetComponent<MeshRenderer>().sortingOrder = (-(int)(transform.position.y * 500f));
        }
    }

    /// <summary>
    /// Rebuilds the Spine skeleton only when the skin name changes, so repeating the current name
    /// costs nothing. Needs a SkeletonMecanim on the weapon.
    /// </summary>
    public void ChangeAllSkin(string _skinName)
    {
        var sm = weapon.GetComponent<SkeletonMecanim>();
        if (_skinName == sm.initialSkinName)
            return;
        sm.initialSkinName = _skinName;
        sm.Initialize(true);
    }

    public virtual void EquipWeapon()
    {
    }

    /// <summary>
    /// Call only on an equipped weapon: the last steps dereference roleWeaponBody.
    /// </summary>
    public void DropWeapon()
    {
        startDropPos = transform.position;
        // With no owner or no owner grid, endGrid is null, and during flight only off-grid cells
        // turn masking off.
        if (owner && owner.GetComponent<RoleCo>().roleMoveCo.grid != null)
        {
            endGrid = owner.GetComponent<RoleCo>().roleMoveCo.grid;
        }
        else
        {
            endGrid = null;
        }
        
        // Reparenting frees the weapon from the body slot so it stops following the role; the
        // world position is kept.
        transform.parent = GameMgr.instance.tempGo.transform;
        // A Spine SkeletonRenderer is checked before a SpriteRenderer; the first one found moves
        // to the Temp layer.
        if (weapon.GetComponent<SkeletonRenderer>())
        {
            weapon.GetComponent<SkeletonRenderer>().meshRenderer.sortingLayerName = "Temp";
        }
        else if (weapon.GetComponent<SpriteRenderer>())
        {
            weapon.GetComponent<SpriteRenderer>().sortingLayerName = "Temp";
        }

        // Direction comes from the owner's last damage. An attacker at or right of the owner, or
        // no attacker on team1, sends the weapon 2 to 5 units left. An attacker to the left, or no
        // attacker on team2, flips it and sends it 2 to 5 units right. No attacker and any other
        // tag starts no throw. With no owner or no damage, it flips and lands right of
        // startDropPos.
        if (owner != null && owner.GetComponent<RoleCo>().roleSkillCo.lastTimeDamage != null)
        {
            Damage damage = owner.GetComponent<RoleCo>().roleSkillCo.lastTimeDamage;
            if (damage.attacker && damage.attacker.transform.position.x >= owner.transform.position.x ||
                !damage.attacker && owner.tag == "team1")
            {
                // Landing height is random between the owner's y and the weapon's y, and the final
                // spin is between -90 and 90 degrees.
                StartCoroutine(ParabolaFly(gameObject, transform.position,
                    new Vector3(owner.transform.position.x + Random.Range(-5f, -2f),
                        Random.Range(owner.transform.position.y, weapon.transform.position.y),
                        owner.transform.position.z), Random.Range(-90f, 90f)));
            }
            else if (damage.attacker && damage.attacker.transform.position.x < owner.transform.position.x ||
                     !damage.attacker && owner.tag == "team2")
            {
                // A y angle of -180 mirrors the weapon to face a rightward throw.
                weapon.transform.localEulerAngles = new Vector3(0, -180, 0);
                StartCoroutine(ParabolaFly(gameObject, transform.position,
                    new Vector3(owner.transform.position.x + Random.Range(2f, 5f),
                        Random.Range(owner.transform.position.y, weapon.transform.position.y),
                        owner.transform.position.z), Random.Range(-90f, 90f)));
            }
        }
        else
        {
            weapon.transform.localEulerAngles = new Vector3(0, -180, 0);
            StartCoroutine(ParabolaFly(gameObject, transform.position,
                new Vector3(startDropPos.x + Random.Range(2f, 5f),
                    Random.Range(startDropPos.y, weapon.transform.position.y), startDropPos.z),
                Random.Range(-90f, 90f)));
        }

        // Removed from the owner's list whichever throw ran.
        if (owner && owner.GetComponent<RoleCo>().roleWeaponCo.roleWeaponList.Contains(gameObject))
        {
            owner.GetComponent<RoleCo>().roleWeaponCo.roleWeaponList.Remove(gameObject);
        }

        // The slot is cleared last because the code above still reads owner.
        roleWeaponBody.hasWeapon = false;
        roleWeaponBody.weaponGo = null;
        owner = null;
        roleWeaponBody = null;
    }

    /// <summary>
    /// Adds to the owner's armor stat, so it needs an owner and cannot be used after DropWeapon.
    /// </summary>
    public void AddArmor(float armor)
    {
        owner.GetComponent<RoleAbCo>().roleAb.armor += armor;
    }

    IEnumerator ParabolaFly(GameObject aim, Vector3 startPos, Vector3 endPoint, float rotationAngle)
    {
        float duration = 0.8f; // 飞行时间
        float elapsed = 0f;

        // t = elapsed / duration; at 0.4 s t is 0.5. deltaTime is added after the yield, so the
        // first frame uses t = 0.
        while (elapsed < duration)
        {
            float t = elapsed / duration;
            Vector3 newPosition = CalculateParabolaPoint(startPos, endPoint, t);
            // 设置新的位置
            aim.transform.position = newPosition;
            // Only Spine weapons re-sort by y during flight.
            if (weapon.GetComponent<SkeletonRenderer>())
            {
                weapon.GetComponent<SkeletonRenderer>().meshRenderer.sortingOrder =
                    ChangeSortOnlyY(aim.transform.position.x, aim.transform.position.y);
            }
            // Masking is re-chosen every frame from the cell underneath. Off the grid or in a row
            // other than endGrid's, masking is off. Over a GridType.水池 cell the weapon shows only
            // inside sprite masks, such as those GridCo enables. Elsewhere masking is off.
            Grid grid = GridMgr.instance.GetGridByPos(aim.transform.position);
            if (grid == null || (endGrid != null && grid.gridPos.y != endGrid.gridPos.y))
            {
                if (weapon.GetComponent<SkeletonRenderer>())
                {
                    weapon.GetComponent<SkeletonRenderer>().maskInteraction = SpriteMaskInteraction.None;
                }
                if (weapon.GetComponent<SpriteRenderer>())
                {
                    weapon.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                }
            }
            else if (grid.gridConf.gridType == GridType.水池)
            {
                if (weapon.GetComponent<SkeletonRenderer>())
                {
                    weapon.GetComponent<SkeletonRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
                }
                if (weapon.GetComponent<SpriteRenderer>())
                {
                    weapon.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
                }
            }
            else
            {
                if (weapon.GetComponent<SkeletonRenderer>())
                {
                    weapon.GetComponent<SkeletonRenderer>().maskInteraction = SpriteMaskInteraction.None;
                }
                if (weapon.GetComponent<SpriteRenderer>())
                {
                    weapon.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                }
            }

            // Spin grows linearly with t; only the root's rotation is set, so the child's -180 y
            // flip stays.
            float angle = Mathf.Lerp(0, rotationAngle, t);
            aim.transform.rotation = Quaternion.Euler(0, 0, angle);

            yield return null;
            elapsed += Time.deltaTime;
        }

        // 确保物体最终到达终点位置
        aim.transform.position = endPoint;
        // The loop can stop short of t = 1, so position and spin are snapped to their final values
        // before fading.
        aim.transform.rotation = Quaternion.Euler(0, 0, rotationAngle);
        StartCoroutine(FadeOut(1f));
    }

    public int ChangeSortOnlyY(float x, float y)
    {
        return (int)(-(y * 500f));
    }

    /// <summary>
    /// Quadratic Bézier with a control point 7 units above start. From (0,0,0) to (4,0,0) at t =
    /// 0.5: 0 + 0.5·(0,7,0) + 0.25·(4,0,0) = (1,3.5,0).
    /// </summary>
    Vector3 CalculateParabolaPoint(Vector3 start, Vector3 end, float t)
    {
        // 抛物线的计算公式
        float oneMinusT = 1f - t;
        float tSquared = t * t;
        float oneMinusTSquared = oneMinusT * oneMinusT;
        float oneMinusTTimesT = oneMinusT * t;

        // 计算中间高度
        Vector3 midPoint = start + Vector3.up * 7f;
        return oneMinusTSquared * start + 2 * oneMinusTTimesT * midPoint + tSquared * end;
    }

    /// <summary>
    /// Alpha falls linearly from 1 to 0: halfway through a 1 s fade it is 0.5. A SkeletonMecanim
    /// fades through its skeleton color; otherwise a SpriteRenderer fades.
    /// </summary>
    IEnumerator FadeOut(float duration)
    {
        for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
        {
            var sm = weapon.GetComponent<SkeletonMecanim>();
            if (sm)
            {
                Color newColor = new Color(sm.skeleton.GetColor().r, sm.skeleton.GetColor().g, sm.skeleton.GetColor().b,
                    (duration - elapsed) / duration);
                sm.skeleton.SetColor(newColor);
            }
            else if (weapon.GetComponent<SpriteRenderer>())
            {
                var sr = weapon.GetComponent<SpriteRenderer>();
                Color newColor = new Color(sr.color.r, sr.color.g, sr.color.b, (duration - elapsed) / duration);
                sr.color = newColor;
            }

            yield return null;
        }

        // Destroying the root also removes the weapon child.
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// The base version accepts every target.
    /// </summary>
    public virtual bool JudgeSpecialAim(GameObject aim)
    {
        return true;
    }

    /// <summary>
    /// Empty here; RoleWeaponCo.WeaponAttack calls it on the hand1 weapon.
    /// </summary>
    public virtual void WeaponAttack()
    {
    } 
}
