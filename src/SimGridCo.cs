/*
 * Links a grid cell's object to its SimGrid data and to the red and green markers SimBuildMgr
 * toggles during placement.
 */
using UnityEngine;

public class SimGridCo : MonoBehaviour
{
    public SimGrid simGrid;
    public GameObject redBottom;
    public GameObject greenBottom;
}
