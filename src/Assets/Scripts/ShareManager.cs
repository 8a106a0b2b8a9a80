/*
 * Each public call builds one JSON string with ShareJson from its text, url and image flag, and
 * passes it to the matching QQSDK share command. The success and error handlers only log. The
 * Wechat calls always send isImage false, and the ones without a url send an empty targetUrl.
 */
using UnityEngine;
using MiniJson;

// Share calls of the panels: builds the JSON the QQSDK share commands take and hands it to the SDK.
public class ShareManager
{
	private static ShareManager instance_ = null;

	public static ShareManager GetInstance()
	{
		if (instance_ == null)
		{
			instance_ = new ShareManager();
		}
		return instance_;
	}

	/// <summary>
	/// A null url becomes an empty targetUrl, so the JSON always has all three keys.
	/// </summary>
	private string ShareJson(string content, string url, bool isImage)
	{
		JsonValue json = JsonValue.Object();
		json.Add("summary", content);
		json.Add("targetUrl", url ?? string.Empty);
		json.Add("isImage", isImage);
		string str = JsonUtility.ToString(json);
		Debug.Log("[ShareManager]" + str);
		return str;
	}

	/// <summary>
	/// The success handler takes parsed JSON and the error handler a raw string, matching the two
	/// callback shapes the QQSDK calls accept.
	/// </summary>
	private void OnShareSuccess(JsonValue json)
	{
		Debug.Log("分享成功：" + JsonUtility.ToString(json));
	}

	private void OnShareError(string jsonStr)
	{
		Debug.Log("分享失败：" + jsonStr);
	}

	public void QQShareContent(Texture2D image, string content, string url = null, bool isImage = false)
	{
		QQSDK.GetInstance().QQShareContent(ShareJson(content, url, isImage), OnShareSuccess, OnShareError);
	}

	public void QzoneShare(Texture2D image, string content, string url = null, bool isImage = false)
	{
		QQSDK.GetInstance().QzoneShare(ShareJson(content, url, isImage), OnShareSuccess, OnShareError);
	}

	public void WechatShareFriend(Texture2D image, string content)
	{
		QQSDK.GetInstance().WechatFriend(ShareJson(content, null, false), OnShareSuccess, OnShareError);
	}

	public void WechatTimelineShare(Texture2D image, string content)
	{
		QQSDK.GetInstance().WechatTimeline(ShareJson(content, null, false), OnShareSuccess, OnShareError);
	}

	/// <summary>
	/// The Guess variants differ from WechatShareFriend and WechatTimelineShare only in passing a
	/// targetUrl.
	/// </summary>
	public void GuessWechatShareFriend(Texture2D image, string content, string url)
	{
		QQSDK.GetInstance().WechatFriend(ShareJson(content, url, false), OnShareSuccess, OnShareError);
	}

	public void GuessWechatTimelineShare(Texture2D image, string content, string url)
	{
		QQSDK.GetInstance().WechatTimeline(ShareJson(content, url, false), OnShareSuccess, OnShareError);
	}

	public void WechatInviteFriend(Texture2D image, string content)
	{
		QQSDK.GetInstance().WechatInviteFriend(ShareJson(content, null, false), OnShareSuccess, OnShareError);
	}

	public void WechatInviteTimeline(Texture2D image, string content)
	{
		QQSDK.GetInstance().WechatInviteTimeline(ShareJson(content, null, false), OnShareSuccess, OnShareError);
	}
}
