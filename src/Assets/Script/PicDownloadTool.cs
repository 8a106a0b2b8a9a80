/*
 * Fetches an image from a url in a coroutine on a lazily created singleton and passes the texture
 * to the callback. A key stored earlier gets its cached texture at once, with no download. A
 * failed download is only logged and does not call back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Head pictures: downloads a url through WWW and hands the texture to the caller; a cached key is answered at once.
public class PicDownloadTool : MonoBehaviour
{
	public delegate void PicDelegate(string key, Texture2D texture);

	private static PicDownloadTool instance_ = null;
	private Dictionary<string, Texture2D> cache_ = new Dictionary<string, Texture2D>();

	public static PicDownloadTool GetInstance()
	{
		if (instance_ == null)
		{
			instance_ = new GameObject("PicDownloadTool").AddComponent<PicDownloadTool>();
		}
		return instance_;
	}

	public void Add(string key, string url, PicDelegate func, bool cache = false)
	{
		// Only downloads requested with cache set to true are stored, so other keys are fetched
		// again on each call.
		if (cache_.ContainsKey(key))
		{
			func(key, cache_[key]);
			return;
		}
		StartCoroutine(Download(key, url, func, cache));
	}

	private IEnumerator Download(string key, string url, PicDelegate func, bool cache)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			Debug.Log("[PicDownloadTool] " + key + " " + www.error);
			www.Dispose();
			yield break;
		}
		Texture2D texture = www.texture;
		www.Dispose();
		if (cache)
		{
			cache_[key] = texture;
		}
		func(key, texture);
	}
}
