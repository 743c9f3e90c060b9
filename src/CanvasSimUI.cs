using UnityEngine;

/// <summary>
/// On the Canvas_Sim_UI object: the sim panel (主城) and the animal panel (牧场).
/// </summary>
public class CanvasSimUI : MonoBehaviour
{
    public GameObject SimMgrUIGo;
    public GameObject SimAnimalMgrUIGo;
}
