// Stand-in for Unity's cameras, lights, renderers, materials, shaders, particles, audio and the
// Animator: they hold their state and advance in time, but draw and sound nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// ScreenToWorldPoint always maps as an unrotated orthographic camera in this stub, unlike
    /// Unity, which uses the camera's own projection and rotation.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Canvas : Behaviour { }

    public enum SpriteMaskInteraction { None, VisibleInsideMask }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        Material instance;

        // The renderer's own material, made at first use.
        public Material material
        {
            // The instance starts with no shader and no properties, unlike Unity, which copies the
            // renderer's shared material.
            get
            {
                if (instance == null) instance = new Material(null);
                return instance;
            }
        }

        internal override void OnCloned() { instance = null; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public SpriteMaskInteraction maskInteraction;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class Sprite : Object { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> loaded = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        // Loading a shader is the host's part: only loaded shaders are found.
        public Shader(string name)
        {
            this.name = name;
            loaded[name] = this;
        }

        public static Shader Find(string name)
        {
            return loaded.TryGetValue(name, out Shader s) && s ? s : null;
        }

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        public void SetFloat(int id, float value) { floats[id] = value; }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(Shader.PropertyToID(name), out float v) ? v : 0;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Plays its clip until Stop, or until the clip's length has passed; with no clip, Play plays
    // nothing.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float pitch = 1;
        float volumeValue = 1;

        // The playback position: Play starts from it, and Stop or the clip's end sets it back to 0.
        public float time;

        public bool isPlaying { get; private set; }

        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }

        public void Play() { isPlaying = clip != null; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal override void Activated(bool on)
        {
            if (on && playOnAwake && enabled && gameObject.activeInHierarchy) Play();
            if (!on) Stop();
        }

        internal override void Tick()
        {
            if (!isPlaying || clip == null || !enabled) return;
            time += Time.deltaTime * pitch;
            if (time >= clip.length)
            {
                if (loop) time -= clip.length;
                else Stop();
            }
        }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMin, constantMax;

            public MinMaxCurve(float constant) { constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }

            public static implicit operator MinMaxCurve(float v) { return new MinMaxCurve(v); }
        }

        public struct Particle
        {
            public Vector3 position, velocity;
            public float remainingLifetime, startLifetime;
        }

        // The modules write through to their system, as Unity's do.
        public struct MainModule
        {
            internal ParticleSystem system;
            public int maxParticles { get { return system.maxParticles; } set { system.maxParticles = value; } }
            public MinMaxCurve startLifetime { get { return system.startLifetime; } set { system.startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return system.startSpeed; } set { system.startSpeed = value; } }
            public MinMaxCurve gravityModifier { get { return system.gravityModifier; } set { system.gravityModifier = value; } }
            public bool loop { get { return system.loop; } set { system.loop = value; } }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rateOverTime { get { return system.rate; } set { system.rate = value; } }
        }

        int maxParticles = 1000;
        MinMaxCurve startLifetime = 5, startSpeed = 5, gravityModifier = 0, rate = 10;
        bool loop = true;
        public float duration = 5;
        List<Particle> particles = new List<Particle>();
        float age, owed;

        public bool isPlaying { get; private set; }
        public MainModule main { get { return new MainModule { system = this }; } }
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }

        internal override void OnCloned() { particles = new List<Particle>(particles); }

        public void Play()
        {
            isPlaying = true;
            age = 0;
        }

        public void Stop() { isPlaying = false; }

        public void Emit(int count)
        {
            for (int i = 0; i < count && particles.Count < maxParticles; i++)
            {
                float life = Random.Range(startLifetime.constantMin, startLifetime.constantMax);
                // Every particle starts at the transform's position and moves along its forward
                // axis, unlike Unity, whose default shape module scatters particles over a cone.
                particles.Add(new Particle
                {
                    position = transform.position,
                    velocity = transform.rotation * Vector3.forward * Random.Range(startSpeed.constantMin, startSpeed.constantMax),
                    remainingLifetime = life,
                    startLifetime = life
                });
            }
        }

        public int GetParticles(Particle[] into)
        {
            int n = Math.Min(into.Length, particles.Count);
            particles.CopyTo(0, into, 0, n);
            return n;
        }

        public void SetParticles(Particle[] from, int size)
        {
            particles = from.Take(size).ToList();
        }

        internal override void Activated(bool on)
        {
            if (on) Play();
        }

        // Emits at its rate while playing, moves the particles, and reports the first 3D collider
        // each one enters with OnParticleCollision.
        internal override void Tick()
        {
            float dt = Time.deltaTime;
            if (isPlaying)
            {
                age += dt;
                owed += Random.Range(rate.constantMin, rate.constantMax) * dt;
                Emit((int)owed);
                owed -= (int)owed;
                if (!loop && age >= duration) isPlaying = false;
            }
            var colliders = Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<BoxCollider>()).Where(c => c.enabled).ToList();
            var alive = new List<Particle>();
            foreach (Particle p0 in particles)
            {
                Particle p = p0;
                p.remainingLifetime -= dt;
                // Gravity here is Physics2D.gravity scaled by the modifier's max, unlike Unity,
                // which scales Physics.gravity.
                p.velocity += (Vector3)Physics2D.gravity * gravityModifier.constantMax * dt;
                p.position += p.velocity * dt;
                // Particles always hit enabled 3D box colliders and die on the first hit, unlike
                // Unity, whose collision module is off by default.
                BoxCollider hit = colliders.FirstOrDefault(c => c.Contains(p.position));
                if (hit != null) Engine.Send(gameObject, "OnParticleCollision", hit.gameObject);
                else if (p.remainingLifetime > 0) alive.Add(p);
            }
            particles = alive;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        /// <summary>
        /// Only an exact match with the name given to Play counts, unlike Unity, which also accepts
        /// the layer-qualified name.
        /// </summary>
        public bool IsName(string name) { return state == name; }
    }

    // Keeps its parameters, speed and current state. With no controller, only Play changes the
    // state.
    public class Animator : Behaviour
    {
        public float speed = 1;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";

        internal override void OnCloned() { parameters = new Dictionary<string, object>(parameters); }

        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0; }

        public void Play(string stateName) { state = stateName; }

        /// <summary>
        /// The layer is ignored, so every layer reports the one state last given to Play, unlike
        /// Unity, which keeps a state per layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            return new AnimatorStateInfo { state = state };
        }
    }
}
