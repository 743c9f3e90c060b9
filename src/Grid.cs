/*
 * Holds one board tile's data: its name, scene object, world and grid position, config, and the
 * roles placed on or passing through it. The full constructor also styles the tile's visual from
 * the config.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Grid {
    public string gridName;
    public GameObject gridGo;
    public Vector3 pos;
    public Vector2 gridPos;
    public GridConf gridConf;
    public bool haveRole;
    //存放的角色
    public List<GameObject> placeRoleList;
    //种植于此格子中的角色(同时只能存在一个)
    public GameObject planeRole;
    //经过这个格子的角色
    public List<GameObject> roleList;
    public readonly object listLock = new object();
    public Grid() { }

    public Grid(string gridName, GameObject gridGo, Vector3 pos, Vector2 gridPos, GridConf gridConf, bool haveRole, List<GameObject> placeRoleList, List<GameObject> roleList)
    {
        this.gridName = gridName;
        this.gridGo = gridGo;
        this.pos = pos;
        this.gridPos = gridPos;
        this.gridConf = gridConf;
        this.haveRole = haveRole;
        this.placeRoleList = placeRoleList;
        this.roleList = roleList;
        // Requires gridGo to have a child at index 0 with a MeshRenderer and a non-null gridConf;
        // that child gets the config's material and the "Ground" sorting layer.
        gridGo.transform.GetChild(0).GetComponent<MeshRenderer>().material = gridConf.gridMaterial;
        gridGo.transform.GetChild(0).GetComponent<MeshRenderer>().sortingLayerName = "Ground";
    }
}
