/*
 * A role whose skill 0 spawns a pooled chushou object at a target standing on a 水池 cell. It then
 * either makes the target die outright or schedules a melee hit on it. Each spawned object is kept
 * in chushouList and returned to PoolMgr by DestroyChushou after a delay of 1. All tracked objects
 * are returned when DieMustVoid runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class 触触 : RoleCo
{
    public GameObject chushou;

    public List<GameObject> chushouList;
    
    public override void Start()
    {
        base.Start();
        roleSkillCo.skillList[0].skillCDCur = roleSkillCo.skillList[0].skillCDMax;
        chushouList = new();
    }
    #region 释放技能

    public override void ReleaseSkill(int index)
    {
        if (index == 0)
        {
            GameObject _target = roleSkillCo.SkillJudgeDisReturnGo(index);
            GameObject _chushou = PoolMgr.Instance.GetObj(chushou);
            _chushou.transform.parent = GameMgr.instance.tempGo.transform;
            Vector3 _aimPos = _target.transform.position;
            Vector3 _pos = GridMgr.instance.GetGridByPos(_target.transform.position).pos;
            // The object keeps the target's x and z but sits 0.1 above the y of the grid cell
            // under the target, and its sorting order is derived from that final position.
            Vector3 _targetPos = new Vector3(_aimPos.x, _pos.y + 0.1f, _aimPos.z);
            _chushou.transform.position = _targetPos;
            _chushou.transform.GetComponent<MeshRenderer>().sortingOrder = roleWeaponCo.ChangeSortOnlyY(_targetPos.x, _targetPos.y);
            _target.GetComponent<RoleCo>().roleMoveCo.forceMoving = true;
            // When RandomBool(30) is true, the target is held in place, its rolePlayer sinks 0.5
            // over the same duration, and Die runs with the death animation disabled. Otherwise
            // the target is held and a melee hit follows after 0.5.
            if (GameMgr.instance.RandomBool(30))
            {
                StartCoroutine(roleMoveCo.ForceMoveTime(_target,_target.transform.position,1));
                StartCoroutine(roleMoveCo.ForceMoveTime(_target.GetComponent<RoleCo>().rolePlayer,_target.GetComponent<RoleCo>().rolePlayer.transform.position - new Vector3(0,0.5f,0),1));
                _target.GetComponent<RoleCo>().roleSkillCo.dieAnimDisable = true;
                _target.GetComponent<RoleCo>().roleSkillCo.Die();
            }
            else
            {
                StartCoroutine(roleMoveCo.ForceMoveTime(_target,_target.transform.position,1));
                // The Damage is built now and captured by the delayed action, so the hit uses the
                // stat values read at release time.
                Damage _damage = new(gameObject, _target, roleAbCo.roleAb.damage, roleAbCo.roleAb.knockBack,DamageType.近战);
                StartCoroutine(ToolMgr.Instance.RunActionIESecond(0.5f, (() =>
                {
                    roleSkillListCo.NormalAttack(_damage);
                })));
            }
            chushouList.Add(_chushou);
            StartCoroutine(ToolMgr.Instance.RunActionIESecond(1, (() =>
            {
                DestroyChushou(_chushou);
            })));
        }
    }
    #endregion
    
    
    #region 特殊目标判定

    public override bool JudgeSpecialAim(GameObject aim, int i)
    {
        if (i == 0)
        {
            GameObject _gameObject = roleSkillCo.SkillJudgeDisReturnGoWithOutJudgeSpecialAim(0);
            // Skill 0 qualifies only when the target found without the special check has its first
            // grid cell of type 水池.
            if (_gameObject != null && _gameObject.GetComponent<RoleCo>().roleMoveCo.gridList[0].gridConf.gridType ==
                GridType.水池)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        return true;
    }
    #endregion

    #region 销毁触手

    public void DestroyChushou(GameObject chu)
    {
        PoolMgr.Instance.Pushobj(chu);
        // Every object gets the same delay of 1 and is added in spawn order, so the entry removed
        // from the front is the oldest one, which is the object being returned.
        chushouList.RemoveAt(0);
    }
    #endregion
    


    #region 真死亡

    public override void DieMustVoid()
    {
        base.DieMustVoid();
        for (int i = 0; i < chushouList.Count; i++)
        {
            PoolMgr.Instance.Pushobj(chushouList[i]);
        }
    }
    #endregion
}
