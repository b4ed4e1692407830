// Stand-in for UnityEngine's rendering, audio, animation and 2D physics surface: Renderer/SpriteRenderer/
// LineRenderer, Material, Sprite, Texture2D, AudioSource/AudioClip, Animator (clips and events are
// registered by the host), Camera, Canvas, CanvasGroup, RectTransformUtility, Physics2D with box colliders, GUI.
// Nothing is drawn or heard: these types keep the state scripts read back and run the timing they rely on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Material(string name) { this.name = name; }  // stand-in: Unity builds materials from shaders

        public void SetFloat(string propertyName, float value) { }
        public void SetColor(string propertyName, Color value) { }
    }

    public class Renderer : Component
    {
        Material instance;

        public bool enabled { get; set; } = true;
        // Like Unity, reading `material` gives this renderer a material of its own.
        public Material material
        {
            get
            {
                if (ReferenceEquals(instance, null))
                    instance = new Material("Default-Material");
                return instance;
            }
            set { instance = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, Math.Max(0, value)); }
        }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
        public void SetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, points.Length);
            Array.Copy(positions, points, n);
        }
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height;
        }
        public int width { get; }
        public int height { get; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }  // stand-in: a blank sprite for the host

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite(texture != null ? texture.name : "");
        }
    }

    public class AudioClip : Object
    {
        // Stand-in: length 0 means "unknown", such a clip plays until stopped.
        public AudioClip(string name, float length = 0f) { this.name = name; this.length = length; }
        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public float spatialBlend { get; set; }
        public float time { get; set; }
        public int oneShotCount;       // stand-in: number of PlayOneShot calls

        public void Play() { time = 0f; isPlaying = clip != null; }
        public void Stop() { isPlaying = false; time = 0f; }
        public void PlayOneShot(AudioClip oneShot) { oneShotCount++; }

        internal override void EngineDisable() { isPlaying = false; }

        // Called by the player loop each frame while this source is active and enabled.
        internal void Tick(float unscaledDelta)
        {
            if (!isPlaying) return;
            time += unscaledDelta;
            float length = clip != null ? clip.length : 0f;
            if (length <= 0f || time < length) return;
            if (loop) time %= length;
            else { isPlaying = false; time = 0f; }
        }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
    }

    // Plays host-registered clips (AddClip) and fires their events through SendMessage.
    public class Animator : Behaviour
    {
        sealed class Clip
        {
            public float length = 1f;
            public bool loop = true;
            public (float time, string method)[] events = new (float, string)[0];
        }

        readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        double stateTime;  // unwrapped: loops keep counting up, as normalizedTime does
        bool includeStart; // the next update also fires events at exactly the current time
        int playVersion;
        bool hasBeenOn;

        public float speed { get; set; } = 1f;
        public string defaultState { get; set; }           // stand-in: the first clip added unless set
        string currentState;

        // Stand-in host API: registers a state's clip length, looping and its animation events.
        public void AddClip(string state, float length, bool loop, params (float time, string method)[] events)
        {
            var sorted = (((float time, string method)[])events.Clone());
            Array.Sort(sorted, (a, b) => a.time.CompareTo(b.time));
            clips[state] = new Clip { length = length, loop = loop, events = sorted };
            if (defaultState == null) defaultState = state;
        }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (stateName == null) return;
            currentState = stateName;
            stateTime = float.IsNegativeInfinity(normalizedTime) ? 0.0 : Math.Max(0f, normalizedTime) * ClipOf(stateName).length;
            includeStart = true;
            playVersion++;
        }

        public void SetBool(string name, bool value)
        {
            if (value && clips.ContainsKey(name)) Play(name);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state = currentState ?? "";
            return new AnimatorStateInfo { fullPathHash = StringToHash("Base Layer." + state) };
        }

        // FNV-1a: deterministic across runs.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char ch in name ?? "") { h ^= ch; h *= 16777619; }
            return unchecked((int)h);
        }

        Clip ClipOf(string state) { return state != null && clips.TryGetValue(state, out Clip c) ? c : new Clip(); }

        // Re-enabling (or re-activating the object) restarts the default state, as a Unity Animator does.
        internal override void EngineEnable()
        {
            if (hasBeenOn || currentState == null) Play(defaultState);
            hasBeenOn = true;
        }

        // Called by the player loop once per frame while active and enabled.
        internal void Tick(float deltaTime)
        {
            if (currentState == null)
            {
                if (defaultState == null) return;
                Play(defaultState);
            }
            Clip c = ClipOf(currentState);
            double prev = stateTime;
            bool inclusive = includeStart;
            includeStart = false;
            stateTime += deltaTime * speed;
            if (c.events.Length == 0) return;
            int version = playVersion;
            double len = c.length;
            long firstLoop = 0, lastLoop = 0;
            if (c.loop && len > 0)
            {
                firstLoop = (long)Math.Floor(prev / len);
                lastLoop = Math.Min((long)Math.Floor(stateTime / len), firstLoop + 1000);
            }
            for (long k = firstLoop; k <= lastLoop; k++)
                foreach (var e in c.events)
                {
                    double at = k * len + e.time;
                    if ((at > prev || (inclusive && at == prev)) && at <= stateTime)
                    {
                        gameObject.SendMessage(e.method);
                        if (version != playVersion || destroyed) return;  // a handler switched state
                    }
                }
        }
    }

    public class Camera : Behaviour { }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        // Casts against the axis-aligned boxes of enabled, active colliders; the direction is normalised as in
        // Unity, so `distance` is in world units. A zero direction tests the origin point only.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            Vector2 dir = direction.sqrMagnitude > 0f ? direction.normalized : Vector2.zero;
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled) continue;
                Vector2 centre = c.transform.position;
                Vector2 half = c.size / 2f;
                if (Hit(origin, dir, distance, centre - half, centre + half, out float t) && t < bestT)
                {
                    bestT = t;
                    best = new RaycastHit2D { collider = c };
                }
            }
            return best;
        }

        static bool Hit(Vector2 o, Vector2 d, float maxT, Vector2 min, Vector2 max, out float t)
        {
            float tMin = 0f, tMax = maxT;
            t = 0f;
            float[] os = { o.x, o.y }, ds = { d.x, d.y }, mins = { min.x, min.y }, maxs = { max.x, max.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(ds[i]) < 1e-12f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return false;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            t = tMin;
            return true;
        }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }
}
