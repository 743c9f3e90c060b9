/*
 * Asset holding a grid cell's type and material; GridCo reads gridType to choose masking.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Conf/Grid/GridConf", menuName = "Conf/Grid/GridConf")]
public class GridConf : ScriptableObject {

    [SerializeField]
    public GridType gridType;
    [SerializeField]
    public Material gridMaterial;
}
