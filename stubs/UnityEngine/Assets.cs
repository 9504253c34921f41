// Stand-in for Unity's assets and rendering components: Material, MeshRenderer, Texture, Sprite,
// TextAsset, Light, TextMesh, ParticleSystem, Resources, AsyncOperation, WWW, AssetBundle and
// JsonUtility. Nothing is drawn; each keeps the state the scripts set.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material() { }
        public Material(Material source) { name = source.name; colors = new Dictionary<string, Color>(source.colors); mainTexture = source.mainTexture; }
        public Texture mainTexture { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : new Color(1, 1, 1); }
    }

    public class MeshRenderer : Component
    {
        bool own;
        public Material sharedMaterial { get; set; }
        /// <summary>This renderer's own copy, made on first read.</summary>
        public Material material
        {
            get
            {
                if (!own) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); own = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; own = false; }
        }
        internal override void OnCloned() { own = false; }
    }

    public class Light : Behaviour { }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    /// <summary>Alive for its duration (set by the host) from its first check, children too.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        float? bornAt;
        public bool IsAlive()
        {
            bornAt ??= Time.time;
            if (Time.time - bornAt < duration) return true;
            foreach (Transform child in transform)
            {
                ParticleSystem ps = child.gameObject.GetComponent<ParticleSystem>();
                if (ps != null && ps.IsAlive()) return true;
            }
            return false;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host side: an asset under that path; a GameObject leaves the scene and becomes a prefab.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go)
                foreach (GameObject g in go.Hierarchy()) GameObject.scene.Remove(g);
            assets[path] = asset;
        }

        public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal override bool keepWaiting { get { return !isDone; } }
    }

    public class ResourceRequest : AsyncOperation { }

    public class AssetBundle : Object
    {
        internal byte[] bytes;
        public void Unload(bool unloadAllLoadedObjects) { bytes = null; }
    }

    public class WWW : YieldInstruction
    {
        public AssetBundle assetBundle { get; private set; }
        public bool isDone { get { return true; } }

        /// <summary>Reads the file of a file:// URL; its bundle is null when the file is missing.</summary>
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            assetBundle = File.Exists(path) ? new AssetBundle { name = path, bytes = File.ReadAllBytes(path) } : null;
        }

        public void Dispose() { }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
    }
}
