/*
 * Loads the skill item table from Data/PlayerSkillData on the first Instance access and reuses it
 * afterwards. Each getter parses one column for an Id: SkillTime as an invariant-culture float, so
 * "1.5" reads the same on any locale; CostType by ItemType name; CostCount as an int.
 */
using UnityEngine;
using System.Globalization;

/// <summary>
/// 局内道具按钮表，Id 与 PlayerSkillItemType 的值一致：1 护盾，2 飞弹，3 子弹时间。
/// </summary>
public class PlayerSkillData : IData
{
	#region 单件

	private static PlayerSkillData instance;
	private PlayerSkillData()
	{
		InitData("Data/PlayerSkillData");
	}

	public static PlayerSkillData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new PlayerSkillData();
			}

			return instance;
		}
	}
	#endregion

	/// <summary>
	/// 道具持续时间（秒）
	/// </summary>
	public float GetSkillTime(int Id)
	{
		return float.Parse(GetProperty("SkillTime", Id), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// 购买花费的货币（ItemType 名，如 Coin、Jewel）
	/// </summary>
	public PlayerData.ItemType GetCostType(int Id)
	{
		return (PlayerData.ItemType)System.Enum.Parse(typeof(PlayerData.ItemType), GetProperty("CostType", Id));
	}

	public int GetCostCount(int Id)
	{
		return int.Parse(GetProperty("CostCount", Id));
	}
}
