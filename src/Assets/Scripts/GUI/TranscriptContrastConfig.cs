/*
 * Maps score ranges to grade bands for one game type, loaded from a JSON array and searched by
 * value.
 */
using MiniJson;

using System;
using System.Collections.Generic;

public class TranscriptContrastConfig
{
	private Dictionary<string, TranscriptContrast> rangeDict = new Dictionary<string, TranscriptContrast>();

	public void Load(JsonValue json)
	{
		for (int i = 0; i < json.GetLength(); i++)
		{
			JsonValue jsonValue = json.Get(i);
			TranscriptContrast transcriptContrast = new TranscriptContrast();
			transcriptContrast.RewardCoin = jsonValue.Get("rewardCoin").GetInt();
			transcriptContrast.Evaluate = jsonValue.Get("evaluate").GetString();
			// The key is the raw range string, read later as "min,max"; a repeated range string
			// replaces the earlier band.
			this.rangeDict[jsonValue.Get("range").GetString()] = transcriptContrast;
		}
	}

	public TranscriptContrast GetRangeValue(int value)
	{
		TranscriptContrast result = null;
		foreach (KeyValuePair<string, TranscriptContrast> current in this.rangeDict)
		{
			string key = current.Key;
			string[] bounds = key.Split(new char[]
			{
				','
			});
			int[] range = new int[bounds.Length];
			range[0] = int.Parse(bounds[0]);
			range[1] = int.Parse(bounds[1]);
			// Bounds are inclusive and every band is checked. If several contain the value, the
			// one enumerated last wins, and null is returned when none matches.
			result = ((value <= range[1] && value >= range[0]) ? current.Value : result);
		}
		return result;
	}
}
