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
			this.rangeDict[jsonValue.Get("range").GetString()] = transcriptContrast;
		}
	}

	public TranscriptContrast GetRangeValue(int value)
	{
		TranscriptContrast result = null;
		foreach (KeyValuePair<string, TranscriptContrast> current in this.rangeDict)
		{
			string key = current.Key;
			string[] array = key.Split(new char[]
			{
				','
			});
			int[] array2 = new int[array.Length];
			array2[0] = int.Parse(array[0]);
			array2[1] = int.Parse(array[1]);
			result = ((value <= array2[1] && value >= array2[0]) ? current.Value : result);
		}
		return result;
	}
}
