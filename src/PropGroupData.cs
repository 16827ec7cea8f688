/*
 * A singleton over the PropGroupData table that returns the raw Content and Note strings for a row
 * id; RefreshData re-runs InitData on the same path.
 */
using UnityEngine;

public class PropGroupData : IData {
	private static PropGroupData instance;

	private PropGroupData()
	{
		InitData( "Data/PropGroupData" );
	}

	public static PropGroupData Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new PropGroupData();
			}
			return instance;
		}
	}

	public void RefreshData() {
		InitData( "Data/PropGroupData" );
	}

	public string GetContent(int Id)
	{
		return GetProperty("Content",Id);
	}
	
	public string GetNote(int Id)
	{
		return GetProperty("Note",Id);
	}
	
}
