/*
 * Holds one grade band: the grade name, its coin reward, and the grade's EvaluateLevel value as an
 * int.
 */
using System;

public class TranscriptContrast
{
	private string evaluate_;

	private int rewardCoin_;

	private int evaluateLevel_ = -1;

	public int EvaluateLevel
	{
		get
		{
			return this.evaluateLevel_;
		}
	}

	public string Evaluate
	{
		get
		{
			return this.evaluate_;
		}
		set
		{
			this.evaluate_ = value;
			// The name must match an EvaluateLevel member or Enum.Parse throws. EvaluateLevel
			// stays -1 until Evaluate is set.
			this.evaluateLevel_ = (int)((EvaluateLevel)Enum.Parse(typeof(EvaluateLevel), this.evaluate_));
		}
	}

	public int RewardCoin
	{
		get
		{
			return this.rewardCoin_;
		}
		set
		{
			this.rewardCoin_ = value;
		}
	}
}
