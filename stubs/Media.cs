// Stand-in for Unity's Animator, audio (AudioSource, AudioClip), Sprite and UI components (Text, Button, Image).
// Nothing is drawn or heard: parameters, texts and the clips played are kept so the host can show them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>Triggers set and states played, oldest first (host side).</summary>
        public List<string> triggers { get; } = new List<string>();

        public void SetTrigger(string name) { triggers.Add(name); }
        public void Play(string stateName) { triggers.Add(stateName); }
        public void SetBool(string name, bool value) { _values[name] = value; }
        public bool GetBool(string name) { return _values.TryGetValue(name, out object v) && (bool)v; }
        public void SetFloat(string name, float value) { _values[name] = value; }
    }

    public class AudioClip : Object
    {
        public float length = 0.5f;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Names of the clips played since the host last cleared it (host side).</summary>
        public static List<string> log = new List<string>();

        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        float _startedAt = -1;

        public bool isPlaying { get { return _startedAt >= 0 && clip != null && (loop || Time.time - _startedAt < clip.length); } }

        public void Play()
        {
            if (clip == null) return;
            _startedAt = Time.time;
            log.Add(clip.name);
        }

        public void Stop() { _startedAt = -1; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null) log.Add(clip.name);
        }
    }

    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour { }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

// The title screen imports these namespaces without using their members; one type each lets the import compile.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
