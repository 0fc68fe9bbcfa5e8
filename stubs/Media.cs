// Stand-in for Unity's sound, animation and rendering components (not the real engine): they keep
// the state they are given and draw or play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>Every clip this source was asked to play, in order (null for a missing clip).</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        /// <summary>
        /// Plays no sound, unlike Unity: it only sets isPlaying and records the clip, and isPlaying
        /// stays true until Stop even after a non-looping clip would have ended.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
        /// <summary>
        /// The volumeScale argument is ignored here, while Unity scales the one-shot's loudness by
        /// it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1, time;
        public WrapMode wrapMode;
        public float length => clip.length;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        /// <summary>The name of the state last played or faded to.</summary>
        public string playing;

        /// <summary>
        /// A name with no state gets a new one here, whereas Unity's indexer returns null; so Play
        /// below returns true for any non-null name, where Unity returns false for an unknown one.
        /// </summary>
        public AnimationState this[string name] {
            get {
                if (!states.TryGetValue(name, out var state))
                    states[name] = state = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                return state;
            }
        }

        public void AddClip(AnimationClip clip, string newName) =>
            states[newName] = new AnimationState { name = newName, clip = clip };
        public bool Play() => Play(clip != null ? clip.name : playing);
        public bool Play(string animation)
        {
            if (animation == null) return false;
            playing = animation;
            this[animation].time = 0;
            return true;
        }
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public void Rewind()
        {
            foreach (var state in states.Values) state.time = 0;
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        /// <summary>Triggers set and not yet reset, and every trigger ever set, in order.</summary>
        public readonly HashSet<int> triggers = new HashSet<int>();
        public readonly List<int> fired = new List<int>();
        public readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        public AnimatorStateInfo state;

        public static int StringToHash(string name)
        {
            unchecked {
                int hash = 23;
                foreach (char c in name) hash = hash * 31 + c;
                return hash;
            }
        }
        public void SetTrigger(int id)
        {
            triggers.Add(id);
            fired.Add(id);
        }
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => triggers.Remove(id);
        public void SetBool(int id, bool value) => bools[id] = value;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => state;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect textureRect;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public int renderQueue = 2000;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mMaterial;
        public Material sharedMaterial;
        public Material material {
            get => mMaterial ?? (mMaterial = sharedMaterial != null ? new Material {
                color = sharedMaterial.color, mainTexture = sharedMaterial.mainTexture,
                mainTextureOffset = sharedMaterial.mainTextureOffset, renderQueue = sharedMaterial.renderQueue } : new Material());
            set => mMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public float size, lifetime, startLifetime;
            public Color32 color;
        }

        public float duration = 5;
        public int maxParticles = 1000;
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public void Play() => isPlaying = true;
        public void Clear() => particleCount = 0;
        public void Emit(int count) => particleCount = Math.Min(maxParticles, particleCount + count);
        public void SetParticles(Particle[] particles, int size) => particleCount = Math.Min(size, maxParticles);
        /// <summary>
        /// Simulates nothing: only restart has an effect, and it clears the count, whereas Unity
        /// advances the particles by t seconds.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            if (restart) Clear();
        }
    }

    public class ParticleEmitter : Component
    {
        public bool enabled = true;
    }

    public sealed class GUIStyle { }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { }
    }
}
