// Stand-in for UnityEngine.WWW, WWWForm, AssetBundle and AssetBundleRequest. There is no network here: a WWW request
// is done at once with an error and no data. No asset bundles are built, so none loads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, byte[]>> fields = new List<KeyValuePair<string, byte[]>>();
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data { get { List<byte> all = new List<byte>(); foreach (var f in fields) all.AddRange(f.Value); return all.ToArray(); } }
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, byte[]>(fieldName, System.Text.Encoding.UTF8.GetBytes(value))); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) { fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents)); }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		public WWW(string url) { this.url = url; }
		public WWW(string url, WWWForm form) { this.url = url; }
		public WWW(string url, byte[] postData) { this.url = url; }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) { this.url = url; }

		public string url { get; private set; }
		public override bool keepWaiting { get { return false; } }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return "Cannot resolve destination host"; } }
		public string text { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public Dictionary<string, string> responseHeaders { get { return new Dictionary<string, string>(); } }
		public Texture2D texture { get { return new Texture2D(8, 8); } }
		public Texture2D textureNonReadable { get { return texture; } }
		public AssetBundle assetBundle { get { return null; } }
		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset { get { return m_Asset; } }
	}

	public sealed class AssetBundle : Object
	{
		public static AssetBundle LoadFromFile(string path) { return null; }
		public static AssetBundle LoadFromMemory(byte[] binary) { return null; }
		public Object LoadAsset(string name, Type type) { return null; }
		public T LoadAsset<T>(string name) where T : Object { return null; }
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { var r = new AssetBundleRequest(); r.Complete(); return r; }
		public bool Contains(string name) { return false; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
