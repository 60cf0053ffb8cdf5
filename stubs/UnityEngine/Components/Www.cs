// Stand-in for UnityEngine.WWW, WWWForm and AssetBundle. There is no network here: a WWW request is done on the next
// frame (as a request never ends within the frame that makes it) with an error and no data. No asset bundles are built, so none loads.
using System;

namespace UnityEngine
{
	// nothing is ever sent, so a form keeps nothing
	public class WWWForm
	{
		public void AddField(string fieldName, string value) { }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) { }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly int m_Frame = Time.frameCount;

		public WWW(string url) { this.url = url; }
		public WWW(string url, WWWForm form) { this.url = url; }

		public string url { get; private set; }
		public override bool keepWaiting { get { return Time.frameCount == m_Frame; } }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return "Cannot resolve destination host"; } }
		public string text { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public Texture2D texture { get { return new Texture2D(8, 8); } }
		public Texture2D textureNonReadable { get { return texture; } }
		public void Dispose() { }
	}

	public sealed class AssetBundle : Object
	{
		public static AssetBundle LoadFromFile(string path) { return null; }
		public T LoadAsset<T>(string name) where T : Object { return null; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
