// Stand-in for UnityEngine's rendering, animation and audio components. No drawing: renderers,
// sprites, materials, particles and canvases are data holders with the state the game reads back.
// The Animator plays states the host defines (length, next state, bool/trigger entries, events that
// call methods on the same GameObject, as animation clips do); an AudioSource plays while its
// clip's length has not passed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object
    {
        public float length;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name) => ids.TryGetValue(name, out var i) ? i : ids[name] = ids.Count + 1;
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, object> values = new Dictionary<int, object>();
        public void SetColor(string name, Color c) => SetColor(Shader.PropertyToID(name), c);
        public void SetColor(int id, Color c) => values[id] = c;
        public void SetFloat(string name, float f) => SetFloat(Shader.PropertyToID(name), f);
        public void SetFloat(int id, float f) => values[id] = f;
        public Color GetColor(string name) => values.TryGetValue(Shader.PropertyToID(name), out var v) ? (Color)v : default;
        public float GetFloat(string name) => values.TryGetValue(Shader.PropertyToID(name), out var v) ? (float)v : 0;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        readonly MaterialPropertyBlock block = new MaterialPropertyBlock();
        public void SetPropertyBlock(MaterialPropertyBlock p)
        {
            block.values.Clear();
            foreach (var kv in p.values) block.values[kv.Key] = kv.Value;
        }
        public void GetPropertyBlock(MaterialPropertyBlock p)
        {
            p.values.Clear();
            foreach (var kv in block.values) p.values[kv.Key] = kv.Value;
        }
        /// <summary>The tint a property block last set (the game's "_FillColor" / "_FillPhase").</summary>
        public MaterialPropertyBlock propertyBlock => block;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public SpriteMaskInteraction maskInteraction;
    }
    public class SpriteMask : Renderer
    {
        public int frontSortingOrder, backSortingOrder;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public void Play() => (isPlaying, isPaused) = (true, false);
        public void Pause() => (isPlaying, isPaused) = (false, true);
        public void Stop() => (isPlaying, isPaused) = (false, false);
    }

    public class Canvas : Behaviour { }
    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    #region Animator
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public bool hasParameter;
    }

    /// <summary>A state (clip): its length in seconds, the state that follows it (or it loops, or holds).</summary>
    [Serializable]
    public class AnimatorState
    {
        public string name;
        public float length = 1;
        public string next;
        public bool loop;
        /// <summary>A bool set true or a trigger with this name enters the state from any state.</summary>
        public string enterOn;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime;
        public bool IsName(string name) => stateName == name;
    }

    public class Animator : Behaviour
    {
        public List<AnimatorState> states = new List<AnimatorState>();
        public string defaultState;
        public float speed = 1;
        AnimatorState current;
        float stateTime;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char ch in name) h = (h ^ ch) * 16777619;
                return h;
            }
        }

        AnimatorState State(string name) => states.FirstOrDefault(s => s.name == name);
        /// <summary>
        /// The layer argument is ignored and every state's name is hashed, whereas Unity checks
        /// only the states of the given layer.
        /// </summary>
        public bool HasState(int layer, int hash) => states.Any(s => StringToHash(s.name) == hash);
        public void Play(string name)
        {
            var s = State(name);
            if (s == null) { Debug.LogWarning($"Animator.GotoState: State could not be found ({name} on {this.name})"); return; }
            // The switch happens at once here, with time reset to zero, so a following
            // GetCurrentAnimatorStateInfo already reports the new state; Unity applies Play at the
            // next animator update.
            current = s;
            stateTime = 0;
        }
        public string currentState => current?.name;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (value) EnterOn(name);
        }
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        /// <summary>
        /// Unity keeps a trigger set until a transition consumes it; here it is never stored, and
        /// it either enters the matching enterOn state at once or is lost.
        /// </summary>
        public void SetTrigger(string name) => EnterOn(name);
        void EnterOn(string param)
        {
            var s = states.FirstOrDefault(x => x.enterOn == param && param != "");
            if (s != null && s != current) Play(s.name);
        }

        /// <summary>
        /// The layer argument is ignored, and because Tick wraps a looping state's time,
        /// normalizedTime restarts from zero on each loop, unlike Unity, where its integer part
        /// counts completed loops.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo
        {
            stateName = current?.name,
            normalizedTime = current == null || current.length <= 0 ? 0 : stateTime / current.length,
        };

        /// <summary>Advances the current state; events whose time is passed call the named method on this object's behaviours.</summary>
        internal void Tick(float dt)
        {
            if (current == null) { if (!string.IsNullOrEmpty(defaultState)) Play(defaultState); if (current == null) return; }
            var state = current;
            float from = stateTime, to = stateTime + dt * speed;
            stateTime = to;
            foreach (var e in state.events.ToList())
            {
                if (e.time < from || e.time >= to) continue;
                foreach (var mb in gameObject.GetComponents<MonoBehaviour>())
                    EngineLoop.Send(mb, e.functionName, e.hasParameter ? (object)e.intParameter : null);
                if (current != state || destroyed) return;
            }
            if (to < state.length) return;
            if (!string.IsNullOrEmpty(state.next)) Play(state.next);
            else if (state.loop) stateTime = to - state.length;
        }
    }
    #endregion

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float position;
        bool playing, paused;
        public bool isPlaying => playing && !paused && clip != null && position < clip.length;
        public void Play() { playing = true; paused = false; position = 0; }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        internal void Tick(float dt) { if (isPlaying) position += dt; }
    }
}
