using UnityEngine;
using System.Globalization;

/// <summary>
/// 僵尸组表，Id 来自 SectionData 的 ZombieGroup:Id。
/// </summary>
public class ZombieGroupData : IData
{
	#region 单件

	private static ZombieGroupData instance;
	private ZombieGroupData()
	{
		InitData("Data/ZombieGroupData");
	}

	public static ZombieGroupData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ZombieGroupData();
			}

			return instance;
		}
	}
	#endregion

	/// <summary>
	/// 波次文本，由 ZombieGroup.ExplainZombieGroupContentStr 解析
	/// </summary>
	public string GetContent(int Id)
	{
		return GetProperty("Content", Id);
	}

	/// <summary>
	/// 同一波内两只僵尸出现的间隔（秒）
	/// </summary>
	public float GetDeltaTime(int Id)
	{
		return float.Parse(GetProperty("DeltaTime", Id), CultureInfo.InvariantCulture);
	}
}
