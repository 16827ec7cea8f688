/*
 * A singleton over the PropItemData table. Each getter returns one column of a row as an unparsed
 * string, so ItemId stays text even when it holds digits.
 */
using UnityEngine;

public class PropItemData : IData {
	private static PropItemData instance;

	private PropItemData()
	{
		InitData( "Data/PropItemData" );
	}

	public static PropItemData Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new PropItemData();
			}
			return instance;
		}
	}

	public void RefreshData() {
		InitData( "Data/PropItemData" );
	}

	public string GetItemId(int Id)
	{
		return GetProperty("ItemId",Id);
	}
	
	public string GetEditName(int Id)
	{
		return GetProperty("EditName",Id);
	}
	
	public string GetPrefableName(int Id)
	{
		return GetProperty("PrefableName",Id);
	}
	
}
