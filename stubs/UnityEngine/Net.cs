// Stand-in for Unity 4's WWW, WWWForm, AssetBundle and TextAsset.
// http:// goes through HttpClient (a POST when a form is given) and finishes between frames; file:// reads the disk.
// An asset bundle is a folder `<name>.unity3d`: name.xml / name.txt give a TextAsset, name.prefab a GameObject built
// from prefab text (an empty one is a blank placeholder), name.png a Texture2D and name.ogg an AudioClip (blank art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW
    {
        /// <summary>
        /// Requests fail with an error after 30 seconds here, unlike Unity 4's WWW, which has no
        /// timeout of its own.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly string url;
        Task<HttpResponseMessage> request;
        AssetBundle bundle;

        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        public AssetBundle assetBundle { get { return bundle; } }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("file://")) { ReadFile(url.Substring("file://".Length)); return; }
            request = form == null ? client.GetAsync(url) : client.PostAsync(url, new FormUrlEncodedContent(form.fields));
            Engine.pending.Add(this);
        }

        void ReadFile(string path)
        {
            if (Directory.Exists(path) && path.EndsWith(".unity3d")) bundle = new AssetBundle(path);
            else if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "Couldn't open file " + path;
            isDone = true;
        }

        internal void Complete()
        {
            if (isDone) return;
            try
            {
                HttpResponseMessage response = request.GetAwaiter().GetResult();
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.GetBaseException().Message + " (" + url + ")"; }
            isDone = true;
        }
    }

    public class TextAsset : Object
    {
        public string text;
        public override string ToString() { return text; }
    }

    public class AssetBundle : Object
    {
        readonly string folder;
        readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal AssetBundle(string folder)
        {
            this.folder = folder;
            name = Path.GetFileName(folder);
        }

        /// <summary>The bundle's first asset, by file name.</summary>
        public Object mainAsset
        {
            // Unity's mainAsset is the asset marked as main when the bundle was built; here it is
            // whichever file name sorts first by ordinal comparison, so "Z.txt" comes before
            // "a.xml".
            get
            {
                string[] files = Directory.GetFiles(folder);
                Array.Sort(files, StringComparer.Ordinal);
                return files.Length == 0 ? null : Load(Path.GetFileNameWithoutExtension(files[0]));
            }
        }

        public Object Load(string assetName)
        {
            Object asset;
            if (loaded.TryGetValue(assetName, out asset)) return asset;
            string path = Path.Combine(folder, assetName);
            if (File.Exists(path + ".xml")) asset = new TextAsset { text = File.ReadAllText(path + ".xml"), name = assetName };
            else if (File.Exists(path + ".txt")) asset = new TextAsset { text = File.ReadAllText(path + ".txt"), name = assetName };
            else if (File.Exists(path + ".prefab"))
            {
                string prefab = File.ReadAllText(path + ".prefab");
                asset = prefab.Trim().Length == 0 ? new GameObject(assetName, true) : Prefab.Build(prefab, true)[0];
            }
            else if (File.Exists(path + ".png")) asset = new Texture2D { name = assetName };
            else if (File.Exists(path + ".ogg")) asset = new AudioClip { name = assetName };
            else return null;
            loaded[assetName] = asset;
            return asset;
        }

        /// <summary>
        /// The body is empty, so nothing is freed and, when passed true, the loaded assets stay
        /// alive; Unity instead unloads the bundle and, with true, also destroys the objects loaded
        /// from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
