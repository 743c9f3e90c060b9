/*
 * Carries out what a role's skills do to the world. Direct and area hits are passed one by one to
 * RoleSkillCo.CauseDamage. Bullets and resource pickups are taken from PoolMgr, parented under
 * GameMgr.tempGo, configured and then started with Init. Summons are instantiated as underlings of
 * the given team, and when a grid is given the summon may also be registered in it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleSkillListCo : MonoBehaviour
{
    public RoleCo roleCo;

    #region 攻击类型
    public void NormalAttack(Damage damage)
    {
        roleCo.roleSkillCo.CauseDamage(damage);
    }

    public void AOEAttack(List<Damage> damageList)
    {
        for (int i = 0; i < damageList.Count; i++)
        {
            roleCo.roleSkillCo.CauseDamage(damageList[i]);
        }
    }

    public void NormalBulletAttack(Damage damage, Bullet bullet, List<SkillAimDisType> skillAimDisTypeList)
    {
        // The pooled bullet takes the launch point's position and rotation, gets its damage,
        // Bullet and target flags, and only then is started with Init.
        GameObject newBullet = PoolMgr.Instance.GetObj(bullet.bullet);
        newBullet.transform.position = bullet.launchPoint.transform.position;
        newBullet.transform.eulerAngles = bullet.launchPoint.transform.eulerAngles;
        newBullet.transform.SetParent(GameMgr.instance.tempGo.transform);
        newBullet.GetComponent<BulletCo>().damage = damage;
        newBullet.GetComponent<BulletCo>().bullet = bullet;
        newBullet.GetComponent<BulletCo>().skillAimDisTypeList = skillAimDisTypeList;
            
        newBullet.GetComponent<BulletCo>().Init();

    }
    #endregion

    #region 召唤类型
    /// <summary>
    /// Instantiates the prefab under GameMgr.roleGo and tags it with the team name, which decides
    /// its side. Keeping the prefab's name avoids Unity's "(Clone)" suffix. This overload does not
    /// register the summon with any grid.
    /// </summary>
    public void CallRole(GameObject go, Vector3 pos, string teamName)
    {
        GameObject roleGo = Instantiate(go, pos, Quaternion.identity, GameMgr.instance.roleGo.transform);
        roleGo.tag = teamName;
        roleGo.name = go.name;
        roleGo.GetComponent<RoleCo>().roleAbCo.isUnderling = true;
        roleGo.GetComponent<RoleCo>().roleAbCo.underlingGo = roleGo;
    }

    public void CallRole(GameObject go, Grid _grid, string teamName)
    {
        // A null grid means no summon. For roles that occupy cells, the summon is added to the
        // grid's placeRoleList under listLock, which is the list that Die later clears.
        if (_grid == null) return;
        GameObject roleGo = Instantiate(go, _grid.pos, Quaternion.identity, GameMgr.instance.roleGo.transform);
        roleGo.tag = teamName;
        roleGo.name = go.name;
        roleGo.GetComponent<RoleCo>().roleAbCo.isUnderling = true;
        roleGo.GetComponent<RoleCo>().roleAbCo.underlingGo = roleGo;
        if (roleGo.GetComponent<RoleCo>().roleAbCo.roleAbConf.placeGrid)
        {
            lock (_grid.listLock)
            {
                _grid.placeRoleList.Add(roleGo);
                _grid.haveRole = true;
            }
        }

    }

    #endregion

    #region 触发器类型

    #endregion

    #region 生成资源类型
    public void GenRes(SimRes _simRes, Vector3 startPos, Vector3 endPos)
    {
        // Takes a pickup from the pool, places it at startPos, hands ResCo both endpoints and the
        // resource, and then starts it with Init.
        GameObject res = PoolMgr.Instance.GetObj(ResMgr.Instance.resGo);
        res.transform.parent = GameMgr.instance.tempGo.transform;
        res.transform.position = startPos;
        res.GetComponent<ResCo>().startPos = startPos;
        res.GetComponent<ResCo>().endPos = endPos;
        res.GetComponent<ResCo>().simRes = _simRes;

        res.GetComponent<ResCo>().Init();
       
    }
    #endregion
}
