/*
 * Loads the middle-road table once, on the first Instance access. GetRoadIdList splits a level's
 * Content on '|' and keeps order and duplicates, so "3|5|5" gives 3, 5, 5.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 每关的中景道路序列，Id = 关卡 Id（无尽模式 10000）。
/// </summary>
public class ZombieMiddleRoadData : IData
{
	#region 单件

	private static ZombieMiddleRoadData instance;
	private ZombieMiddleRoadData()
	{
		InitData("Data/ZombieMiddleRoadData");
	}

	public static ZombieMiddleRoadData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ZombieMiddleRoadData();
			}

			return instance;
		}
	}
	#endregion

	/// <summary>
	/// 取得关卡的中景道路（MiddleRoadItemData） Id 列表（Content 按 '|' 拆分）；没有该关卡时返回空列表
	/// </summary>
	public List<string> GetRoadIdList(int levelId)
	{
		List<string> roadIdList = new List<string>();
		string content = GetProperty("Content", levelId);
		// Without this check, an empty Content would split into one empty Id.
		if (content == string.Empty)
		{
			return roadIdList;
		}
		roadIdList.AddRange(content.Split('|'));
		return roadIdList;
	}
}
