// Stand-ins for TextMesh Pro (TMP_Text), the Joystick pack (Joystick axes the host sets) and the
// Unity namespaces the game imports without using a member (Serialization, Rendering, Tilemaps).
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour { public string text = ""; }
}

/// <summary>On-screen joystick; the host sets the axes.</summary>
public class Joystick : MonoBehaviour
{
    public float Horizontal { get; set; }
    public float Vertical { get; set; }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : System.Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour { public int sortingOrder; }
}
namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component { }
}
