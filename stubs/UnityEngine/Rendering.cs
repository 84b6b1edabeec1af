// Stand-in for the engine's renderers, materials, lights, cameras, particles, wind and GUILayout:
// nothing is drawn; each keeps the state the game sets and reads. A material is a blank placeholder
// with a name and the colours set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        internal Material(string name)
        {
            this.name = name;
        }

        /// <summary>A copy with the source's colours.</summary>
        internal Material(Material source)
        {
            name = source.name + " (Instance)";
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>The colour last set under that name, black if none.</summary>
        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 1f);
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }
    }

    public partial class Renderer : Component
    {
        Material shared;
        bool own;

        /// <summary>The material renderers share (as the editor assigns it); reading material makes
        /// this renderer its own copy.</summary>
        public Material sharedMaterial
        {
            get { return shared; }
            set
            {
                shared = value;
                own = false;
            }
        }

        /// <summary>This renderer's own material: the first read copies the shared one; a set one
        /// reads back as it is.</summary>
        public Material material
        {
            get
            {
                if (!own)
                {
                    shared = shared == null ? new Material("Default-Material (Instance)") : new Material(shared);
                    own = true;
                }
                return shared;
            }
            set
            {
                shared = value;
                own = true;
            }
        }

        /// <summary>No mesh: a unit cube scaled with the object.</summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public partial class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The ray from the camera through the screen point (pixels; the centre looks
        /// straight along the camera's forward).</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float x = (pos.x / Screen.width * 2f - 1f) * tan * Screen.width / Screen.height;
            float y = (pos.y / Screen.height * 2f - 1f) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }
    }

    public partial class ParticleSystem : Component
    {
        bool emitting = true;

        /// <summary>Playing from the start, as the editor's "play on awake" sets it.</summary>
        public bool isPlaying { get; private set; } = true;

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>A view of the system's emission: what is written goes to the system.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.emitting; }
                set { system.emitting = value; }
            }
        }
    }

    public partial class WindZone : Component
    {
        public float windMain = 1f;
    }

    /// <summary>The immediate-mode GUI: nothing is drawn.</summary>
    public static class GUILayout
    {
        public static void Label(string text)
        {
        }
    }
}
