/*
 * Serves boss description text by row id from the lazily created Data/BossDescData singleton;
 * RefreshData reloads the table.
 */
using UnityEngine;

public class BossDescData : IData
{
	#region 单件

	private static BossDescData instance;
	private BossDescData()
	{
		InitData("Data/BossDescData");
	}
	
	public static BossDescData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new BossDescData();
			}
			
			return instance;
		}
	}
	#endregion
	///// <summary>
	///// 刷新数据
	///// </summary>
	public void RefreshData()
	{
		InitData("Data/BossDescData");
	}
	
	/// <summary>
	/// 获取描述
	/// </summary>
	public string GetDescStr(int Id)
	{
		// Looks up the key "Desc_" plus the id; an unknown id gives an empty string.
		return GetProperty("Desc", Id);
	}

}
