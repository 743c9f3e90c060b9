// Stand-in for the Spine runtime (Spine, Spine.Unity): a skeleton is a colour and named slots with
// colours; the renderer keeps the skin name, rebuilt by Initialize, and the mask interaction.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public class Slot
    {
        public string name;
        public Color color = Color.white;
        public void SetColor(Color c) => color = c;
    }

    public class Skeleton
    {
        public string skinName;
        public Color color = Color.white;
        public readonly List<Slot> slots;
        public Skeleton(IEnumerable<string> slotNames, string skin)
        {
            slots = slotNames.Select(n => new Slot { name = n }).ToList();
            skinName = skin;
        }
        /// <summary>Null when the skeleton has no slot of that name.</summary>
        public Slot FindSlot(string name) => slots.FirstOrDefault(s => s.name == name);
        public Color GetColor() => color;
        public void SetColor(Color c) => color = c;
    }
}

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public string initialSkinName = "default";
        /// <summary>The slot names of the skeleton data (set by the host's prefabs).</summary>
        public List<string> slotNames = new List<string>();
        public SpriteMaskInteraction maskInteraction;
        Skeleton built;
        public Skeleton skeleton => built ??= new Skeleton(slotNames, initialSkinName);
        public Skeleton Skeleton => skeleton;
        public MeshRenderer meshRenderer => GetComponent<MeshRenderer>();
        /// <summary>Rebuilds the skeleton with initialSkinName (slot colours back to their defaults).</summary>
        public void Initialize(bool overwrite) => built = new Skeleton(slotNames, initialSkinName);
    }
    public class SkeletonMecanim : SkeletonRenderer { }
    public class SkeletonPartsRenderer : MonoBehaviour
    {
        public MeshRenderer MeshRenderer => GetComponent<MeshRenderer>();
        public MeshRenderer meshRenderer => GetComponent<MeshRenderer>();
    }
}
