/*
 * A singleton over the PropData table whose getters return column values as numbers.
 */
using UnityEngine;
using System.Globalization;

public class PropData : IData {
	private static PropData instance;

	private PropData()
	{
		InitData( "Data/PropData" );
	}

	public static PropData Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new PropData();
			}
			return instance;
		}
	}

	public void RefreshData() {
		InitData( "Data/PropData" );
	}

	/// <summary>
	/// These getters use Parse rather than TryParse, so text that cannot be parsed throws instead
	/// of giving 0. Only the float getter fixes the culture to invariant.
	/// </summary>
	public float GetTime(int Id)
	{
		return float.Parse(GetProperty("Time",Id), CultureInfo.InvariantCulture);
	}

	public int GetScore(int Id)
	{
		return int.Parse(GetProperty("GetScore",Id));
	}
	
	public int GetHp(int Id)
	{
		return int.Parse(GetProperty("GetHp",Id));
	}
	
	public int GetMp(int Id)
	{
		return int.Parse(GetProperty("GetMp",Id));
	}

	public int GetGold(int Id)
	{
		return int.Parse(GetProperty("GetGold",Id));
	}
	
}
