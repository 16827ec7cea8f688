/*
 * A singleton over the SkillData table that turns a skill row's columns into typed values: text
 * for names, icons, prefab and cost type, floats for timings, damage and force, ints for levels
 * and costs, and bools for targeting flags. Each parse throws on text it cannot read. There is no
 * RefreshData, so the constructor's InitData call is the only load.
 */
using UnityEngine;
using System.Globalization;

public class SkillData : IData {
	private static SkillData instance;
	
	private SkillData()
	{
		InitData( "Data/SkillData" );
	}
	
	public static SkillData Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new SkillData();
			}
			return instance;
		}
	}

	public string GetPrefabName(int Id)
	{
		return GetProperty("PrefabName",Id);
	}

	/// <summary>
	/// Floats use invariant culture, so "0.5" parses the same on devices whose locale uses a comma
	/// as decimal separator.
	/// </summary>
	public float GetDamage(int Id)
	{
		return float.Parse (GetProperty("Damage",Id), CultureInfo.InvariantCulture);
	}

	public float GetLastTime(int Id)
	{
		return float.Parse (GetProperty("LastTime",Id), CultureInfo.InvariantCulture);
	}

    public float GetInterval(int Id)
    {
        return float.Parse(GetProperty("Interval", Id), CultureInfo.InvariantCulture);
    }

    public float GetCDTime(int Id)
	{
		return float.Parse (GetProperty("CD",Id), CultureInfo.InvariantCulture);
	}

	public string GetUpgradeCostType(int Id)
	{
		return GetProperty("UpgradeCostType",Id);
	}

	public int GetUpgradeCostCount(int Id)
	{
		return int.Parse (GetProperty("UpgradeCostCount",Id));
	}

	public string GetSkillName(int Id)
	{
		return GetProperty("SkillName",Id);
	}

	public string GetSkillIcon(int Id)
	{
		return GetProperty("SkillIcon",Id);
	}

	public string GetSkillDesc(int Id)
	{
		return GetProperty ("SkillDesc", Id);
	}

	public int GetMaxLevel(int Id)
	{
		return int.Parse (GetProperty ("MaxLevel", Id));
	}

    /// <summary>
    /// bool.Parse ignores case, so "true" and "False" both work, but it throws on "1" or "yes".
    /// </summary>
    public bool GetCanAttackZombieFly(int Id)
    {
        return bool.Parse(GetProperty("CanAttackZombieFly", Id));
    }

    public bool GetCanAttackZombieBack(int Id)
    {
        return bool.Parse(GetProperty("CanAttackZombieBack", Id));
    }

    public float GetAttackZombieBackForce(int Id)
    {
        return float.Parse(GetProperty("AttackZombieBackForce", Id), CultureInfo.InvariantCulture);
    }

    public float GetDelayTime(int Id)
    {
        return float.Parse(GetProperty("DelayTime", Id), CultureInfo.InvariantCulture);
    }

    public float GetShakeTime(int Id)
    {
        return float.Parse(GetProperty("ShakeTime", Id), CultureInfo.InvariantCulture);
    }

    public float GetShakeDelayTime(int Id)
    {
        return float.Parse(GetProperty("ShakeDelayTime", Id), CultureInfo.InvariantCulture);
    }
}
