// Stand-in for the Unity 3 engine (not the real engine): cameras, renderers, materials, textures,
// lights, text meshes, audio and animation. Nothing is drawn or played; values are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        /// <summary>The enabled camera of an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.WithTag("MainCamera"))
                {
                    Camera camera = go.camera;
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }

        float Half { get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }

        /// <summary>Pixels from the bottom-left corner; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Quaternion r = transform.rotation;
            Vector3 d = p - transform.position;
            float depth = Vector3.Dot(d, r * Vector3.forward);
            float scale = Screen.height / 2f / Half / (orthographic || depth == 0 ? 1 : depth);
            return new Vector3(Screen.width / 2f + Vector3.Dot(d, r * Vector3.right) * scale, Screen.height / 2f + Vector3.Dot(d, r * Vector3.up) * scale, depth);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Quaternion r = transform.rotation;
            float unit = Half / (Screen.height / 2f);
            Vector3 offset = r * Vector3.right * ((p.x - Screen.width / 2f) * unit) + r * Vector3.up * ((p.y - Screen.height / 2f) * unit);
            Vector3 forward = r * Vector3.forward;
            return orthographic ? new Ray(transform.position + offset, forward) : new Ray(transform.position, forward + offset);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[1];
        [NonSerialized] bool ownMaterials;

        public Material sharedMaterial { get { return sharedMaterials[0]; } set { sharedMaterials[0] = value; } }

        /// <summary>This renderer's own copies of its materials, made on first use.</summary>
        public Material[] materials
        {
            get
            {
                if (!ownMaterials)
                {
                    for (int i = 0; i < sharedMaterials.Length; i++)
                        sharedMaterials[i] = sharedMaterials[i] == null ? new Material((Shader)null) { name = name } : new Material(sharedMaterials[i]);
                    ownMaterials = true;
                }
                return sharedMaterials;
            }
        }

        public Material material
        {
            get { return materials[0]; }
            set
            {
                sharedMaterials[0] = value;
                ownMaterials = true;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public float startWidth, endWidth;
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class Shader : Object
    {
        static readonly string[] builtIn = { "Bumped Diffuse", "Self-Illumin/Bumped Diffuse", "Mobile/Transparent/Vertex Color" };

        /// <summary>
        /// Only the three listed names are found here, and any other gives null, although Unity
        /// finds every shader included in the build.
        /// </summary>
        public static Shader Find(string name) { return Array.IndexOf(builtIn, name) >= 0 ? new Shader { name = name } : null; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
        public void SetColor(string property, Color value) { colors[property] = value; }
        public float GetFloat(string property) { return floats.TryGetValue(property, out float f) ? f : 0; }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
    }

    public class Texture : Object
    {
        public int width = 128;
        public int height = 128;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Font : Object
    {
        public Material material = new Material((Shader)null);
    }

    public class Light : Behaviour { }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds.</summary>
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public int priority = 128;
        [NonSerialized] float playedAt = -1;

        public bool isPlaying { get { return playedAt >= 0 && clip != null && (loop || Engine.RealTime - playedAt < clip.length); } }
        public void Play() { playedAt = Engine.RealTime; }
        public void Stop() { playedAt = -1; }
        /// <summary>
        /// Nothing plays and isPlaying is unaffected, while Unity plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        [NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string clipName]
        {
            get
            {
                // An unknown clip name gets a new state here, where Unity gives null.
                if (!states.TryGetValue(clipName, out AnimationState state)) states[clipName] = state = new AnimationState();
                return state;
            }
        }

        /// <summary>
        /// Every name gives true and nothing runs, where Unity returns false for a clip it cannot
        /// play.
        /// </summary>
        public bool Play(string clipName) { return true; }
    }
}
