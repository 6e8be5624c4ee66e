// A stand-in for the Unity engine: textures, assets and Resources.Load with the placeholder prefab format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5,
    }

    public enum FilterMode
    {
        Point = 0,
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode { get; set; }
    }

    /// <summary>Pixels are kept as 32-bit RGBA.</summary>
    public class Texture2D : Texture
    {
        private uint[] FPixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            FPixels = new uint[width * height];
        }

        /// <summary>
        /// The format and mip-chain arguments are ignored in this stub; Unity builds the texture in
        /// that format, with mipmaps when mipChain is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        public Color GetPixel(int x, int y)
        {
            // An x or y outside the texture indexes the array directly here, so it lands in
            // another row or throws, whereas Unity clamps or repeats it by the texture's wrap
            // mode.
            uint tPix = FPixels[y * width + x];
            return new Color((tPix >> 24) / 255f, ((tPix >> 16) & 255) / 255f, ((tPix >> 8) & 255) / 255f, (tPix & 255) / 255f);
        }

        public void SetPixel(int x, int y, Color color)
        {
            FPixels[y * width + x] = (Byte(color.r) << 24) | (Byte(color.g) << 16) | (Byte(color.b) << 8) | Byte(color.a);
        }

        /// <summary>
        /// Apply does nothing in this stub, since GetPixel reads the same array that SetPixel
        /// writes; in Unity it uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        private static uint Byte(float f) { return (uint)Math.Round(Math.Clamp(f, 0f, 1f) * 255); }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }

        public override string ToString() { return text; }
    }

    /// <summary>
    /// Reads the Resources folder beside the running program: path.txt is a TextAsset, path.prefab a
    /// prefab asset (built once and kept); anything else is null, as Unity gives for a missing asset.
    /// </summary>
    public static class Resources
    {
        private static Dictionary<string, Object> FCache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (FCache.TryGetValue(path, out Object tAsset)) return tAsset;
            string tFile = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(tFile + ".txt")) tAsset = new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(tFile + ".txt") };
            else if (File.Exists(tFile + ".prefab")) tAsset = Prefab.Build(Path.GetFileName(path), File.ReadAllLines(tFile + ".prefab"));
            FCache[path] = tAsset;
            return tAsset;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        /// <summary>
        /// Clearing the cache here makes the next Load of a path build a new object; Unity's call
        /// runs asynchronously and frees only assets that nothing refers to.
        /// </summary>
        public static void UnloadUnusedAssets() { FCache.Clear(); }
    }

    /// <summary>
    /// One line per component: "child-path Type field=value ...". '.' is the root; "@path" is the object
    /// at that child path (or its component of the field's type); "WxH" a blank white Texture2D;
    /// "N*WxH" an array of N of them.
    /// </summary>
    internal static class Prefab
    {
        public static GameObject Build(string aName, string[] aLines)
        {
            GameObject tRoot = new GameObject(aName, false);
            tRoot.FIsAsset = true;
            foreach (string tLine in aLines)
            {
                string[] tWords = tLine.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (tWords.Length < 2) continue;
                Component tComp = Child(tRoot, tWords[0]).GetComponent(FindType(tWords[1]));
                for (int i = 2; i < tWords.Length; i++)
                {
                    string[] tPair = tWords[i].Split('=', 2);
                    Set(tComp, tPair[0], tPair[1], tRoot);
                }
            }
            return tRoot;
        }

        private static GameObject Child(GameObject aRoot, string aPath)
        {
            return aPath == "." ? aRoot : aRoot.FTrans.Find(aPath).gameObject;
        }

        private static Dictionary<string, Type> FTypes = new Dictionary<string, Type>();

        /// <summary>Every loaded assembly is searched once a type name; the answer is kept.</summary>
        private static Type FindType(string aName)
        {
            if (FTypes.TryGetValue(aName, out Type tFound)) return tFound;
            foreach (Assembly tAsm in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type tType in tAsm.GetExportedTypes())
                {
                    if (tType.Name == aName && typeof(Component).IsAssignableFrom(tType)) return FTypes[aName] = tType;
                }
            }
            throw new ArgumentException("No component type " + aName);
        }

        private static void Set(Component aComp, string aMember, string aText, GameObject aRoot)
        {
            BindingFlags tFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo tField = aComp.GetType().GetField(aMember, tFlags);
            PropertyInfo tProp = tField == null ? aComp.GetType().GetProperty(aMember, tFlags) : null;
            Type tType = tField != null ? tField.FieldType : tProp.PropertyType;
            object tValue = Parse(aText, tType, aRoot);
            if (tField != null) tField.SetValue(aComp, tValue);
            else tProp.SetValue(aComp, tValue);
        }

        private static object Parse(string aText, Type aType, GameObject aRoot)
        {
            if (aText.StartsWith("@"))
            {
                GameObject tObj = Child(aRoot, aText.Substring(1));
                return aType == typeof(GameObject) ? tObj : tObj.GetComponent(aType);
            }
            Match tMatch = Regex.Match(aText, @"^(?:(\d+)\*)?(\d+)x(\d+)$");
            if (!tMatch.Success) return Convert.ChangeType(aText, aType, System.Globalization.CultureInfo.InvariantCulture);
            int tW = int.Parse(tMatch.Groups[2].Value);
            int tH = int.Parse(tMatch.Groups[3].Value);
            if (!tMatch.Groups[1].Success) return Blank(tW, tH);
            Array tArr = Array.CreateInstance(aType.GetElementType(), int.Parse(tMatch.Groups[1].Value));
            for (int i = 0; i < tArr.Length; i++) tArr.SetValue(Blank(tW, tH), i);
            return tArr;
        }

        private static Texture2D Blank(int aW, int aH)
        {
            Texture2D tTex = new Texture2D(aW, aH);
            for (int y = 0; y < aH; y++)
            {
                for (int x = 0; x < aW; x++) tTex.SetPixel(x, y, Color.white);
            }
            return tTex;
        }
    }
}
