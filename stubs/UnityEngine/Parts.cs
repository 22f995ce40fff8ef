// Stand-in for the Unity engine (UnityEngine): the animator, materials, renderers, audio, the
// inspector attributes and UnityEngine.Events, with only the members the game calls. Nothing is
// drawn or heard: each keeps the state it was given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Keeps the triggers it was given; no animation plays.
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    // A material is its named colour properties.
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material(string name) { this.name = name; }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : default(Color); }
        public void SetColor(string property, Color color) { colors[property] = color; }
        public void CopyPropertiesFromMaterial(Material other) { foreach (var p in other.colors) colors[p.Key] = p.Value; }
        public void Lerp(Material start, Material end, float t)
        {
            foreach (string p in start.colors.Keys) colors[p] = Color.Lerp(start.GetColor(p), end.GetColor(p), t);
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    // Plays nothing: it keeps its clip, loop, volume and mute, and logs what it is asked to play.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Debug.Log("Audio: plays " + clip + (loop ? " (looped)" : "")); }
        public void Stop() { isPlaying = false; Debug.Log("Audio: stops " + clip); }
        public void PlayOneShot(AudioClip sound) { Debug.Log("Audio: plays " + sound + " once"); }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}
