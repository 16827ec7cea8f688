/*
 * Lazy singleton over "Data/LevelData". Both getters read a per-level column with bool.Parse,
 * which accepts "True" or "true" in any case but throws on other text.
 */
using UnityEngine;

/// <summary>
/// 关卡表，Id = 关卡 Id。
/// </summary>
public class LevelData : IData
{
	#region 单件

	private static LevelData instance;
	private LevelData()
	{
		InitData("Data/LevelData");
	}

	public static LevelData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LevelData();
			}

			return instance;
		}
	}
	#endregion

	/// <summary>
	/// 该关卡是否开放一折礼包（True/False）
	/// </summary>
	public bool GetYizeGiftState(int level)
	{
		return bool.Parse(GetProperty("YizeGiftState", level));
	}

	/// <summary>
	/// 该关卡是否开放免费礼包（True/False）
	/// </summary>
	public bool GetFreeYizeGiftState(int level)
	{
		return bool.Parse(GetProperty("FreeYizeGiftState", level));
	}
}
