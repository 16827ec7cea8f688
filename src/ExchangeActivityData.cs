/*
 * Lazily creates one shared instance that loads its table on first use and reads the activity
 * settings from row 1.
 */
using UnityEngine;
using System.Globalization;

/// <summary>
/// 彩蛋兑换活动配置。
/// </summary>
public class ExchangeActivityData : IData
{
	#region 单件

	private static ExchangeActivityData instance;
	private ExchangeActivityData()
	{
		InitData("Data/ExchangeActivityData");
	}

	public static ExchangeActivityData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ExchangeActivityData();
			}

			return instance;
		}
	}
	#endregion

	/// <summary>
	/// 彩蛋兑换活动只有一行配置，Id 为 1
	/// </summary>
	private const int ActivityId = 1;

	public bool GetActivityEnable()
	{
		// bool.Parse accepts "true" or "false" in any letter case and throws on any other text.
		return bool.Parse(GetProperty("ActivityEnable", ActivityId));
	}

	/// <summary>
	/// 彩蛋出现的概率 0..1
	/// </summary>
	public float GetProbability()
	{
		// Invariant culture reads "0.25" the same way whatever the device locale is.
		return float.Parse(GetProperty("Probability", ActivityId), CultureInfo.InvariantCulture);
	}
}
