/*
 * Lazy singleton over the "Data/ModelData" player-model table. Each getter reads one column for a
 * model Id, and numeric columns are parsed with the invariant culture so decimals use '.' under
 * any device locale. Ids follow IDTool, so 203 is type 2 at level 3.
 */
using UnityEngine;
using System.Globalization;

/// <summary>
/// 主角模型表，Id = 类型*100 + 等级（101 为类型 1 的 1 级）。
/// </summary>
public class ModelData : IData
{
	#region 单件

	private static ModelData instance;
	private ModelData()
	{
		InitData("Data/ModelData");
	}

	public static ModelData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ModelData();
			}

			return instance;
		}
	}
	#endregion

	/// <summary>
	/// CharactersPool 里的主角预设名
	/// </summary>
	public string GetPrefabName(int Id)
	{
		return GetProperty("PrefabName", Id);
	}

	public float GetHP(int Id)
	{
		// float.Parse throws on an empty or non-numeric cell, so every model row needs each
		// numeric column filled.
		return float.Parse(GetProperty("HP", Id), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// 行走速度
	/// </summary>
	public float GetSpeed(int Id)
	{
		return float.Parse(GetProperty("Speed", Id), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// 狂暴持续时间（秒）
	/// </summary>
	public float GetViolentTime(int Id)
	{
		return float.Parse(GetProperty("ViolentTime", Id), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// 暴击率 0..1，与 Random.value 比较
	/// </summary>
	public float GetCritRate(int Id)
	{
		return float.Parse(GetProperty("CritRate", Id), CultureInfo.InvariantCulture);
	}

	public float GetAttack(int Id)
	{
		return float.Parse(GetProperty("Attack", Id), CultureInfo.InvariantCulture);
	}

	public float GetAttackSpeed(int Id)
	{
		return float.Parse(GetProperty("AttackSpeed", Id), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The three AddDamage columns are read separately, and nothing here adds them to Attack.
	/// </summary>
	public float GetAttack1AddDamage(int Id)
	{
		return float.Parse(GetProperty("Attack1AddDamage", Id), CultureInfo.InvariantCulture);
	}

	public float GetAttack2AddDamage(int Id)
	{
		return float.Parse(GetProperty("Attack2AddDamage", Id), CultureInfo.InvariantCulture);
	}

	public float GetAttack3AddDamage(int Id)
	{
		return float.Parse(GetProperty("Attack3AddDamage", Id), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// 头像 tk2d 精灵名
	/// </summary>
	public string GetPlayerIcon(int Id)
	{
		return GetProperty("PlayerIcon", Id);
	}

	/// <summary>
	/// SoundName 前缀（如 AotemanChudai），调用方再拼接 "Show"/"Hurt"
	/// </summary>
	public string GetAotemanSound(int Id)
	{
		return GetProperty("AotemanSound", Id);
	}
}
