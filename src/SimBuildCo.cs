/*
 * Base behaviour for a building. It copies its configuration on Start and hands out one random
 * yield from Carryed. Each frame after placement, it removes itself once it is used up or
 * destroyed.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class SimBuildCo : MonoBehaviour
{
    public SimBuildConf simBuildConf;

    public SimBuild simBuild;

    public List<SimGrid> simGridList;

    public bool isPlaced;

    public virtual List<SimRes> Carryed()
    {
        List<SimRes> simReslist = new List<SimRes>();
        // Only entries with a non-zero resNum count; if none are left, the returned list is empty.
        List<SimRes> resList = simBuildConf.simBuild.simBuildReturnResList.Where(res => res.resNum != 0).ToList();
        if (resList.Count > 0)
        {
            // The int Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
            // picked.
            SimRes res = resList[Random.Range(0, resList.Count)];
            simReslist.Add(res);
        }
        return simReslist;
    }


    public virtual void Start()
    {
        // Works on a copy of the asset so runtime changes don't write into the shared
        // ScriptableObject.
        simBuildConf = Instantiate(simBuildConf);
    }

    public virtual void Update()
    {
        if (isPlaced)
        {
            // Reads as (no yield left and isAsset) or hp at or below zero: assets vanish when
            // emptied, any building when destroyed.
            if (simBuildConf.simBuild.simBuildReturnResList.Where(res => res.resNum != 0).ToList().Count == 0 && simBuild.isAsset || simBuild.buildHp <= 0)
            {
                // Frees its cells for new placements before the object goes back to the pool.
                for (int i = 0; i < simGridList.Count; i++)
                {
                    simGridList[i].haveBuild = false;
                }
                SimMgr.Instance.buildList.Remove(simBuild);
                PoolMgr.Instance.Pushobj(gameObject);
            }
        }
    }

    /// <summary>
    /// Hook for subclasses, called by SimBuildMgr right after placement.
    /// </summary>
    public virtual void GenStart()
    {
        
    }

    /// <summary>
    /// Hook for subclasses, called when SimBuildMgr.ClickOpenBuild's raycast hits this building.
    /// </summary>
    public virtual void OnClick()
    {
        
    }
}
