// Stand-in for the Unity engine's rendering parts (Camera, renderers, materials, shaders, textures, particles, lightmaps, gizmos, screen): nothing is drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }
        public float[] layerCullDistances { get; set; } = new float[32];
        public float aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }

        Vector2 Extent(float depth)
        {
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * depth;
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 e = Extent(local.z);
            return new Vector3(local.x / e.x * 0.5f + 0.5f, local.y / e.y * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 e = Extent(position.z);
            return transform.position + transform.rotation * new Vector3((position.x - 0.5f) * 2f * e.x, (position.y - 0.5f) * 2f * e.y, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3((position.x / Screen.width - rect.x) / rect.width, (position.y / Screen.height - rect.y) / rect.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
        }

        /// <summary>
        /// This is always a default ray here, while Unity builds one through the screen point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return default(Ray); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720 here, while Unity reports the real screen.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = -2;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public class Shader : Object
    {
        /// <summary>
        /// This is always null here, while Unity returns the shader when it exists.
        /// </summary>
        public static Shader Find(string name) { return null; }
    }

    public class Material : Object
    {
        public Shader shader { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public int renderQueue { get; set; } = -1;

        public void SetColor(string name, Color value) { }
        public void SetFloat(string name, float value) { }
        public void SetTexture(string name, Texture value) { }
        public void SetTextureScale(string name, Vector2 value) { }
    }

    public class Texture : Object { }

    public enum TextureFormat { DXT1 = 10 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { }

        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
    }

    public class RenderTexture : Texture { }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];

        public int sortingOrder { get; set; }
        public Material material
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { mats = new[] { value }; }
        }
        /// <summary>
        /// Both arrays are the same here, while Unity's materials getter gives instanced copies.
        /// </summary>
        public Material[] materials { get { return mats; } set { mats = value; } }
        public Material[] sharedMaterials { get { return mats; } set { mats = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }
    }

    public class ParticleSystem : Component
    {
        public struct ColorOverLifetimeModule
        {
            public Color color { get; set; }
        }

        public Color startColor { get; set; } = Color.white;
        public float startLifetime { get; set; } = 5f;
        public float startDelay { get; set; }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(); } }
    }

    public class LightmapData
    {
        public Texture2D lightmapColor { get; set; }
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
    }
}
