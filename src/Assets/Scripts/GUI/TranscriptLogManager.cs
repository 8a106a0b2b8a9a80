/*
 * Keeps a per-player list of passed-level records in a JSON file named after the player's GpId,
 * and triggers an upload to the server. Each new record is appended and written to disk. A
 * successful request clears both this list and LevelDataLogManager's cache, while a failed one
 * leaves both in place. LoadJson restores the list from the file.
 */
using MiniJson;

using System;
using System.Collections.Generic;
using UnityEngine;

public class TranscriptLogManager : MonoBehaviour
{
	private static TranscriptLogManager instance_;

	private static string LOG_PATH = "transcriptLog_";

	private List<JsonValue> data_ = new List<JsonValue>();

	private void Awake()
	{
		TranscriptLogManager.instance_ = this;
	}

	public static TranscriptLogManager GetInstance()
	{
		return TranscriptLogManager.instance_;
	}

	private string FilePath
	{
		get
		{
			// The file name depends on GpId, so LoadJson and Save act on whichever player's GpId
			// is current when they run.
			return TranscriptLogManager.LOG_PATH + PlayerInfo.GetInstance().GpId;
		}
	}

	public void LoadLog(GameType type, string evaluate, int chapter, int story, int difficulty)
	{
		JsonValue jsonValue = JsonValue.Object();
		jsonValue.Add("type", type.ToString());
		jsonValue.Add("evaluate", evaluate);
		jsonValue.Add("chapter", chapter);
		jsonValue.Add("story", story);
		jsonValue.Add("level", difficulty);
		this.data_.Add(jsonValue);
		this.Save();
		// The count is at least one after the Add, so every new record sends a request. The
		// request body is LevelDataLogManager's cache, not data_.
		if (this.data_.Count > 0)
		{
			this.Request();
		}
	}

	public void Request()
	{
		Debug.Log("[TranscriptLogManager]Request");
		SocketNetCommand socketNetCommand = new SocketNetCommand(NetProtocol.EXPERIENCE_PROGRESS, new NetCallbackFun.NetDelegate(this.RequestSuccess), new NetCallbackFun.NetDelegate(this.RequestFail));
		socketNetCommand.IsSendAgain = false;
		socketNetCommand.Add("levelData", LevelDataLogManager.Instance().ReadCacheFileToJson());
		SocketManager.GetInstance().Send(socketNetCommand);
	}

	private void RequestSuccess(JsonValue json)
	{
		this.ClearLog();
	}

	private void RequestFail(JsonValue json)
	{
	}

	public void ClearLog()
	{
		this.data_.Clear();
		this.Save();
		LevelDataLogManager.Instance().Clear();
	}

	public JsonValue GetLog()
	{
		JsonValue jsonValue = JsonValue.Array();
		foreach (JsonValue current in this.data_)
		{
			jsonValue.Add(current);
		}
		return jsonValue;
	}

	public void LoadJson()
	{
		this.data_.Clear();
		JsonValue jsonValue = HTUtility.ReadJsonFromFile(this.FilePath);
		// A missing or empty file is replaced by one with an empty root array.
		if (jsonValue == null || jsonValue.IsNull())
		{
			this.Save();
			return;
		}
		JsonValue root = jsonValue.Get("root");
		for (int i = 0; i < root.GetLength(); i++)
		{
			JsonValue item = root.Get(i);
			this.data_.Add(item);
		}
	}

	public void Save()
	{
		// The file layout is {"root": [records]}, the same shape LoadJson reads.
		JsonValue jsonValue = JsonValue.Object();
		JsonValue root = JsonValue.Array();
		foreach (JsonValue current in this.data_)
		{
			root.Add(current);
		}
		jsonValue.Add("root", root);
		HTUtility.WriteJsonToFile(jsonValue, this.FilePath);
	}
}
