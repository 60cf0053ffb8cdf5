using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleManager : SingletonMonoBehaviour<AssetBundleManager>
{
	private readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

	public AssetBundle LoadAssetBundle(string bundleName)
	{
		AssetBundle bundle;
		if (!bundles.TryGetValue(bundleName, out bundle) || bundle == null)
		{
			bundle = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/" + bundleName);
			bundles[bundleName] = bundle;
		}
		return bundle;
	}

	public void LoadAssetBundleAsync(string bundleName, Action<AssetBundle> onLoaded)
	{
		onLoaded(LoadAssetBundle(bundleName));
	}
}
