/*
 * Holds the balloon sprite names; GetInstance returns the last instance that ran Awake, or null
 * before any has.
 */
using UnityEngine;

public class BalluteFactory : MonoBehaviour {

	public string[] balluteNames = new string[]{"ballute_red", "ballute_blue", "ballute_green", "ballute_yellow", "ballute_purple", "ballute_orange"};

	private static BalluteFactory instance_ = null;

	public static BalluteFactory GetInstance()
	{
		return instance_;
	}

	void Awake()
	{
		instance_ = this;
	}

	public int GetRandomModelTypeValue()
	{
		// Integer Random.Range excludes the maximum, so six names give an index from 0 to 5.
		return Random.Range(0, balluteNames.Length);
	}
}
