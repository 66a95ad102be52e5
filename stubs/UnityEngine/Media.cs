// Stand-in for Unity's assets, animation and audio (not Unity): Resources reads src/Resources as
// copied to the output folder; Animation plays its clips' curves on the transform frame by frame;
// Animator and AudioSource only keep what they were told, as no engine draws or plays here.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Font : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] textExtensions = { ".json", ".xml", ".txt", ".bytes" };
        static readonly string[] imageExtensions = { ".png", ".jpg" };
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        /// <summary>Text files give a TextAsset, images a Sprite; what is not shipped gives null.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(root, path);
            foreach (string ext in textExtensions)
                if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext));
            foreach (string ext in imageExtensions)
                if (File.Exists(file + ext)) return LoadSprite(file + ext);
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return Engine.LoadPrefab(path) as T;
            return Load(path) as T;
        }

        /// <summary>A folder gives the sprites of all its image files, by file name.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = new List<T>();
            string dir = Path.Combine(root, path);
            if (Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string f in files)
                    if (Array.IndexOf(imageExtensions, Path.GetExtension(f)) >= 0 && LoadSprite(f) is T t) found.Add(t);
            }
            return found.ToArray();
        }

        static Sprite LoadSprite(string file)
        {
            if (!sprites.TryGetValue(file, out Sprite s))
                sprites[file] = s = new Sprite(Path.GetFileNameWithoutExtension(file));
            return s;
        }
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = (Keyframe[])keys.Clone(); }

        /// <summary>Linear between keys, held before the first and after the last.</summary>
        public float Evaluate(float t)
        {
            // Unity interpolates between keys along their tangents, which keys made from time and
            // value alone leave flat, so values between keys here differ from Unity's.
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (t - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        internal readonly List<(string property, AnimationCurve curve)> curves = new List<(string, AnimationCurve)>();
        public WrapMode wrapMode;
        /// <summary>The Animation component plays only clips marked legacy.</summary>
        public bool legacy;

        public float length
        {
            get
            {
                float l = 0;
                foreach (var c in curves) l = Math.Max(l, c.curve.keys[c.curve.keys.Length - 1].time);
                return l;
            }
        }

        /// <summary>Only curves on the object itself (empty path) are kept.</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            // relativePath and type are ignored, so a curve meant for a child lands on this
            // object; Unity binds each curve to the object at that path and that component type.
            curves.RemoveAll(c => c.property == propertyName);
            curves.Add((propertyName, curve));
        }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        AnimationClip playing;
        float clipTime;

        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

        public bool Play(string animation)
        {
            if (!clips.TryGetValue(animation, out playing) || !playing.legacy) { playing = null; return false; }
            clipTime = 0;
            if (!Engine.animations.Contains(this)) Engine.animations.Add(this);
            Apply(0);
            return true;
        }

        internal void Advance(float dt)
        {
            if (destroyed || playing == null) { Engine.animations.Remove(this); return; }
            if (!enabled || !gameObject.activeInHierarchy) return;
            clipTime += dt;
            float length = playing.length;
            if (playing.wrapMode == WrapMode.PingPong && length > 0)
            {
                float t = clipTime % (2 * length);
                Apply(t > length ? 2 * length - t : t);
            }
            else
            {
                Apply(Math.Min(clipTime, length));
                // Loop and ClampForever stop at the end here, like Once; Unity repeats a Loop
                // clip.
                if (clipTime >= length) { playing = null; Engine.animations.Remove(this); }
            }
        }

        void Apply(float t)
        {
            Transform tr = transform;
            foreach (var (property, curve) in playing.curves)
            {
                float v = curve.Evaluate(t);
                switch (property)
                {
                    // Other property names are skipped without notice; Unity can animate any
                    // animatable property.
                    case "localPosition.x": tr.localPosition.x = v; break;
                    case "localPosition.y": tr.localPosition.y = v; break;
                    case "localScale.x": tr.localScale.x = v; break;
                    case "localScale.y": tr.localScale.y = v; break;
                }
            }
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>The state last asked for; no animator controller runs here.</summary>
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>No sound is played here (and no clip is shipped).</summary>
        public void Play() { }
    }
}
