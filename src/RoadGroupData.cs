/*
 * A singleton over the RoadGroupData table that hands back Content and Note as raw strings;
 * RefreshData re-runs InitData on the same path.
 */
using UnityEngine;

public class RoadGroupData : IData {
	private static RoadGroupData instance;

	private RoadGroupData()
	{
		InitData( "Data/RoadGroupData" );
	}

	public static RoadGroupData Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new RoadGroupData();
			}
			return instance;
		}
	}

	public void RefreshData() {
		InitData( "Data/RoadGroupData" );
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
