/*
 * Asset describing one building type: its template SimBuild, the extra grid cells it covers, card
 * image and cooldown, cost and intro text.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Conf/Sim/SimBuildConf", menuName = "Conf/Sim/SimBuildConf")]
[System.Serializable]
public class SimBuildConf : ScriptableObject
{
    [SerializeField]
    public SimBuild simBuild;
    /// <summary>
    /// Grid offsets of the extra cells from the anchor cell; the anchor itself is not listed.
    /// </summary>
    [SerializeField]
    public List<Vector2> buildNeighbor;
    [SerializeField]
    public Sprite buildImg;
    [SerializeField]
    public float cardCD;
    [SerializeField]
    public List<SimRes> resCostList;
    [SerializeField]
    public string buildIntro;
}
