/*
 * Reads the ground-road table once, on the first Instance access, and turns a level's Content into
 * Ids split on '|', so "2|7" gives 2 and 7, in order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 每关的地面道路序列，Id = 关卡 Id（无尽模式 10000）。
/// </summary>
public class ZombieRoadData : IData
{
	#region 单件

	private static ZombieRoadData instance;
	private ZombieRoadData()
	{
		InitData("Data/ZombieRoadData");
	}

	public static ZombieRoadData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ZombieRoadData();
			}

			return instance;
		}
	}
	#endregion

	/// <summary>
	/// 取得关卡的地面道路（EnvironmentItemData） Id 列表（Content 按 '|' 拆分）；没有该关卡时返回空列表
	/// </summary>
	public List<string> GetRoadIdList(int levelId)
	{
		List<string> roadIdList = new List<string>();
		string content = GetProperty("Content", levelId);
		// Empty Content means no Ids, because splitting it would yield one empty string.
		if (content == string.Empty)
		{
			return roadIdList;
		}
		roadIdList.AddRange(content.Split('|'));
		return roadIdList;
	}
}
