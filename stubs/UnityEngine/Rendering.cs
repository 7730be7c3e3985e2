// Stand-in for Unity's rendering data (Shader, Material, Texture, Texture2D, Sprite, Mesh, MeshFilter, renderers, Cloth):
// the data the game reads and writes, with Unity's copy rules; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3 }
    public enum SpriteDrawMode { Simple, Tiled }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        // The named shader (one object per name).
        public static Shader Find(string name)
        {
            // Any name gives a shader, made on its first request, unlike Unity, where Find returns
            // null for a shader it cannot find.
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = Color.white };
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        HashSet<string> keywords = new HashSet<string>();
        internal Object owner; // the renderer or image that made this instance
        public Shader shader;
        public int renderQueue = 2000;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            CopyProperties(source);
        }

        void CopyProperties(Material m)
        {
            colors = new Dictionary<string, Color>(m.colors);
            floats = new Dictionary<string, float>(m.floats);
            textures = new Dictionary<string, Texture>(m.textures);
            keywords = new HashSet<string>(m.keywords);
        }

        protected internal override Object CloneAsset()
        {
            var copy = (Material)base.CloneAsset();
            copy.CopyProperties(this);
            copy.owner = null;
            return copy;
        }

        public void CopyPropertiesFromMaterial(Material mat) => CopyProperties(mat);

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : default;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0;
        public void SetInt(string name, int value) => floats[name] = value;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }

    public class Texture : Object
    {
        internal int w, h;
        public int width => w;
        public int height => h;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        /// <summary>
        /// The format and mipChain arguments are dropped here, while Unity makes the texture in
        /// that format, with or without mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
            pixels = new Color[width * height];
        }

        protected internal override Object CloneAsset()
        {
            var copy = (Texture2D)base.CloneAsset();
            copy.pixels = (Color[])pixels.Clone();
            return copy;
        }

        // Coordinates are clamped to the edge (Unity's default for GetPixel on a clamped texture).
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }
        public void SetPixels(Color[] colors) => colors.CopyTo(pixels, 0);
        /// <summary>
        /// Apply does nothing here. In Unity it uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        // Reads the "screen" into the texture: the stand-in renders nothing, so the screen is blank (black).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// Rect, pivot and pixelsPerUnit are ignored here, unlike Unity, whose sprite keeps them as
        /// its rect, pivot and pixelsPerUnit.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { texture = texture };
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        Vector4[] tans = new Vector4[0];
        int[] tris = new int[0];
        internal Object owner; // the MeshFilter that made this instance

        // As in Unity, the arrays are copied in and out.
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set => verts = (Vector3[])value.Clone(); }
        /// <summary>
        /// Normals have no setter here and change only through RecalculateNormals, while Unity's
        /// Mesh.normals can also be assigned.
        /// </summary>
        public Vector3[] normals => (Vector3[])norms.Clone();
        public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])value.Clone(); }
        public Vector4[] tangents { get => (Vector4[])tans.Clone(); set => tans = (Vector4[])value.Clone(); }
        public int[] triangles { get => (int[])tris.Clone(); set { tris = (int[])value.Clone(); RecalculateBounds(); } }
        public Bounds bounds { get; set; }

        public void RecalculateBounds() => bounds = VertexBounds();

        internal Bounds VertexBounds()
        {
            if (verts.Length == 0) return default;
            var b = new Bounds(verts[0], Vector3.zero);
            foreach (Vector3 v in verts) b.Encapsulate(v);
            return b;
        }

        // Area-weighted vertex normals from the triangles.
        public void RecalculateNormals()
        {
            var n = new Vector3[verts.Length];
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 f = Vector3.Cross(verts[tris[i + 1]] - verts[tris[i]], verts[tris[i + 2]] - verts[tris[i]]);
                n[tris[i]] += f; n[tris[i + 1]] += f; n[tris[i + 2]] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            norms = n;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        // The object's own copy of the shared mesh, made on first use.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh && sharedMesh.owner != this)
                {
                    Mesh copy = (Mesh)sharedMesh.CloneAsset();
                    copy.name = sharedMesh.name + " Instance";
                    copy.owner = this;
                    sharedMesh = copy;
                }
                return sharedMesh;
            }
            set { sharedMesh = value; if (value) value.owner = this; }
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material[] sharedMaterials = new Material[1];

        public Material sharedMaterial { get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null; set => sharedMaterials = new[] { value }; }

        // Like Unity: the first read copies the shared material for this renderer alone.
        public Material material { get => Own(0); set => sharedMaterial = value; }

        public Material[] materials
        {
            get { for (int i = 0; i < sharedMaterials.Length; i++) Own(i); return (Material[])sharedMaterials.Clone(); }
            set => sharedMaterials = (Material[])value.Clone();
        }

        Material Own(int i)
        {
            Material m = sharedMaterials.Length > i ? sharedMaterials[i] : null;
            if (m && m.owner != this)
            {
                m = new Material(m) { name = m.name + " (Instance)", owner = this };
                sharedMaterials[i] = m;
            }
            return m;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public SpriteDrawMode drawMode;
        public Vector2 size = Vector2.one;
    }

    public struct ClothSkinningCoefficient { }

    // The cloth solver is not simulated: the component keeps its settings.
    public class Cloth : Component
    {
        ClothSkinningCoefficient[] coeffs = new ClothSkinningCoefficient[0];
        public bool enabled { get; set; } = true;
        public ClothSkinningCoefficient[] coefficients { get => (ClothSkinningCoefficient[])coeffs.Clone(); set => coeffs = (ClothSkinningCoefficient[])value.Clone(); }
    }
}
