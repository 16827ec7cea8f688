/*
 * A singleton over the RewardData table that returns names, icon names and item types by row id.
 */
using UnityEngine;

public class RewardData : IData {
	private static RewardData instance;

	private RewardData()
	{
		InitData( "Data/RewardData" );
	}

	public static RewardData Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new RewardData();
			}
			return instance;
		}
	}

	public string GetName(int id)
	{
		return GetProperty("Name",id);
	}
	
	/// <summary>
	/// Enum.Parse is case-sensitive and throws when the text is neither a PlayerData.ItemType
	/// member name nor a number.
	/// </summary>
	public PlayerData.ItemType GetItemType(int id)
	{
		return (PlayerData.ItemType)System.Enum.Parse( typeof(PlayerData.ItemType), GetProperty("ItemType",id) );
	}
		
	public string GetIconName(int id)
	{
		return GetProperty("IconName",id);
	}
}
