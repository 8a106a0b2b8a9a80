/*
 * Loads and serves grade tables for each game type from two JSON configs, one for normal levels
 * and one for challenge games. Each config has a root array whose objects may hold, under a
 * GameType name, an array of range entries. Every such array becomes a TranscriptContrastConfig
 * stored under that name. The getters load their config on first use and return null, with a log
 * line, for a type that has no table.
 */
using MiniJson;

using System;
using System.Collections.Generic;
using UnityEngine;

public class TranscriptManager : MonoBehaviour
{
	private const string CONFIG_PATH = "GameConfigTranscript";

	private const string DEKARON_OVER_CONFIG_PATH = "DekaronOverConfig";

	private Dictionary<string, TranscriptContrastConfig> dict_ = new Dictionary<string, TranscriptContrastConfig>();

	private Dictionary<string, TranscriptContrastConfig> dekaronDic_ = new Dictionary<string, TranscriptContrastConfig>();

	private static TranscriptManager instance_ = null;

	private void Awake()
	{
		TranscriptManager.instance_ = this;
	}

	public static TranscriptManager GetInstance()
	{
		return TranscriptManager.instance_;
	}

	public void InitConfig()
	{
		JsonValue jsonValue = HTUtility.LoadJsonConfig(CONFIG_PATH);
		JsonValue root = jsonValue.Get("root");
		for (int i = 0; i < root.GetLength(); i++)
		{
			JsonValue entry = root.Get(i);
			// Members not named after a GameType are ignored, and a type that appears in several
			// root objects keeps the last one.
			string[] names = Enum.GetNames(typeof(GameType));
			for (int j = 0; j < names.Length; j++)
			{
				string typeName = names[j];
				JsonValue typeList = entry.Get(typeName);
				if (!typeList.IsNull() && typeList.IsArray())
				{
					TranscriptContrastConfig transcriptContrastConfig = new TranscriptContrastConfig();
					transcriptContrastConfig.Load(typeList);
					this.dict_[typeName] = transcriptContrastConfig;
				}
			}
		}
	}

	public TranscriptContrastConfig GetConfig(string gameTypeName)
	{
		// Loading is triggered by an empty dictionary, so a config that yields no tables is read
		// again on every call.
		if (this.dict_.Count == 0)
		{
			this.InitConfig();
		}
		TranscriptContrastConfig result = null;
		if (!this.dict_.TryGetValue(gameTypeName, out result))
		{
			Debug.Log("Error : TranscriptManager not found config " + gameTypeName);
		}
		return result;
	}

	public TranscriptContrastConfig GetConfig(GameType type)
	{
		return this.GetConfig(type.ToString());
	}

	/// <summary>
	/// Uses the same parsing as InitConfig, but fills dekaronDic_ from the challenge config.
	/// </summary>
	public void InitDekaronConfig()
	{
		JsonValue jsonValue = HTUtility.LoadJsonConfig(DEKARON_OVER_CONFIG_PATH);
		JsonValue root = jsonValue.Get("root");
		for (int i = 0; i < root.GetLength(); i++)
		{
			JsonValue entry = root.Get(i);
			string[] names = Enum.GetNames(typeof(GameType));
			for (int j = 0; j < names.Length; j++)
			{
				string typeName = names[j];
				JsonValue typeList = entry.Get(typeName);
				if (!typeList.IsNull() && typeList.IsArray())
				{
					TranscriptContrastConfig transcriptContrastConfig = new TranscriptContrastConfig();
					transcriptContrastConfig.Load(typeList);
					this.dekaronDic_[typeName] = transcriptContrastConfig;
				}
			}
		}
	}

	public TranscriptContrastConfig GetDekaronConfig(string gameTypeName)
	{
		if (this.dekaronDic_.Count == 0)
		{
			this.InitDekaronConfig();
		}
		TranscriptContrastConfig result = null;
		if (!this.dekaronDic_.TryGetValue(gameTypeName, out result))
		{
			Debug.Log("Error : TranscriptManager not found config " + gameTypeName);
		}
		return result;
	}

	public TranscriptContrastConfig GetDekaronConfig(GameType type)
	{
		return this.GetDekaronConfig(type.ToString());
	}
}
