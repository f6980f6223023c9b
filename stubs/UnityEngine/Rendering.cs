// Stand-in for Unity's renderers, materials, shaders, textures, meshes and lights: nothing is drawn, they hold their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SkinQuality
    {
        Auto = 0,
        Bone1 = 1,
        Bone2 = 2,
        Bone4 = 4
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        internal Shader() { }

        // Every shader name is known here: one shared Shader per name.
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                s_Shaders[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        private Dictionary<string, object> m_Props = new Dictionary<string, object>();
        private int m_RenderQueue = -1;

        internal Material() : this(Shader.Find("Diffuse")) { }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_RenderQueue = source.m_RenderQueue;
            m_Props = new Dictionary<string, object>(source.m_Props);
        }

        public Shader shader { get; set; }

        // The shader's queue (Geometry, 2000) unless set.
        public int renderQueue
        {
            get { return m_RenderQueue >= 0 ? m_RenderQueue : 2000; }
            set { m_RenderQueue = value; }
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        private T Get<T>(string key, T fallback)
        {
            object v;
            return m_Props.TryGetValue(key, out v) && v is T ? (T)v : fallback;
        }

        public bool HasProperty(string propertyName) { return m_Props.ContainsKey(propertyName); }

        public void SetColor(string propertyName, Color color) { m_Props[propertyName] = color; }
        public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
        public void SetFloat(string propertyName, float value) { m_Props[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetVector(string propertyName, Vector4 vector) { m_Props[propertyName] = vector; }
        public Vector4 GetVector(string propertyName) { return Get(propertyName, new Vector4(0f, 0f, 0f, 0f)); }
        public void SetTexture(string propertyName, Texture texture) { m_Props[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { m_Props[propertyName + "_ST.offset"] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_ST.offset", new Vector2(0f, 0f)); }
        public void SetTextureScale(string propertyName, Vector2 scale) { m_Props[propertyName + "_ST.scale"] = scale; }
        public Vector2 GetTextureScale(string propertyName) { return Get(propertyName + "_ST.scale", new Vector2(1f, 1f)); }
    }

    public class Texture : Object
    {
        internal int m_Width, m_Height;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }
    }

    public class RenderTexture : Texture
    {
        private bool m_Created;

        internal RenderTexture() : this(256, 256, 0) { }

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            this.depth = depth;
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        public bool Create() { m_Created = true; return true; }
        public void Release() { m_Created = false; }
        public bool IsCreated() { return m_Created; }
    }

    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector3[] m_Normals = new Vector3[0];
        private Vector2[] m_Uv = new Vector2[0];
        private int[] m_Triangles = new int[0];

        public Mesh() { }

        internal Mesh(Mesh source)
        {
            name = source.name;
            m_Vertices = source.m_Vertices;
            m_Normals = source.m_Normals;
            m_Uv = source.m_Uv;
            m_Triangles = source.m_Triangles;
            bounds = source.bounds;
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
            set { m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_Uv.Clone(); }
            set { m_Uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = value == null ? new int[0] : (int[])value.Clone(); }
        }

        public int vertexCount { get { return m_Vertices.Length; } }
        public Bounds bounds { get; set; }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Uv = new Vector2[0];
            m_Triangles = new int[0];
            bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            Bounds b = new Bounds();
            for (int i = 0; i < m_Vertices.Length; i++)
            {
                if (i == 0) b = new Bounds(m_Vertices[0], Vector3.zero);
                else b.Encapsulate(m_Vertices[i]);
            }
            bounds = b;
        }

        // Per-vertex normals: the normalized sum of the normals of the triangles around each vertex.
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[m_Vertices.Length];
            for (int t = 0; t + 2 < m_Triangles.Length; t += 3)
            {
                int a = m_Triangles[t], b = m_Triangles[t + 1], c = m_Triangles[t + 2];
                Vector3 e1 = m_Vertices[b] - m_Vertices[a], e2 = m_Vertices[c] - m_Vertices[a];
                Vector3 f = new Vector3(e1.y * e2.z - e1.z * e2.y, e1.z * e2.x - e1.x * e2.z, e1.x * e2.y - e1.y * e2.x);
                n[a] = n[a] + f; n[b] = n[b] + f; n[c] = n[c] + f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }
    }

    public class MeshFilter : Component
    {
        private Mesh m_Mesh;
        private bool m_Instanced;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; m_Instanced = false; }
        }

        // As in Unity, the first read makes this filter's own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (!m_Instanced)
                {
                    m_Mesh = ReferenceEquals(m_Mesh, null) ? new Mesh() : new Mesh(m_Mesh) { name = m_Mesh.name + " Instance" };
                    m_Instanced = true;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Instanced = true; }
        }
    }

    public class Renderer : Component
    {
        private Material[] m_Materials;
        private List<Material> m_Instances = new List<Material>();

        public bool enabled = true;
        public bool useLightProbes;
        public bool castShadows = true;
        public bool receiveShadows = true;

        // A model's renderer carries a material; with no art here it starts with a blank one.
        public Material[] sharedMaterials
        {
            get
            {
                if (m_Materials == null) m_Materials = new Material[] { new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" } };
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material sharedMaterial
        {
            get { Material[] m = sharedMaterials; return m.Length > 0 ? m[0] : null; }
            set
            {
                Material[] m = sharedMaterials;
                if (m.Length == 0) m = new Material[1];
                m[0] = value;
                m_Materials = m;
            }
        }

        // As in Unity, reading material(s) gives this renderer its own copies of the shared materials.
        public Material[] materials
        {
            get
            {
                Material[] m = sharedMaterials;
                for (int i = 0; i < m.Length; i++)
                {
                    if (ReferenceEquals(m[i], null) || m_Instances.Contains(m[i])) continue;
                    m[i] = new Material(m[i]) { name = m[i].name + " (Instance)" };
                    m_Instances.Add(m[i]);
                }
                m_Materials = m;
                return (Material[])m.Clone();
            }
            set { sharedMaterials = value; }
        }

        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { sharedMaterial = value; }
        }

        internal virtual Mesh BoundsMesh
        {
            get { MeshFilter f = gameObject.GetComponent<MeshFilter>(); return (object)f == null ? null : f.sharedMesh; }
        }

        public Bounds bounds
        {
            get
            {
                Mesh m = BoundsMesh;
                if (ReferenceEquals(m, null)) return new Bounds(transform.position, Vector3.zero);
                return SpaceMath.WorldBounds(transform, m.bounds.center, m.bounds.size);
            }
        }

        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public bool updateWhenOffscreen;
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
        public SkinQuality quality = SkinQuality.Auto;

        internal override Mesh BoundsMesh { get { return sharedMesh; } }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float startWidth = 1f;
        public float endWidth = 1f;
        public bool autodestruct;
    }

    public sealed class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
        public float range = 10f;
    }
}
