/*
 * A singleton over the SectionData table that returns the unparsed Content and Note text of a row;
 * RefreshData calls InitData again on the same path.
 */
using UnityEngine;

public class SectionData : IData {
	private static SectionData instance;

	private SectionData()
	{
		InitData( "Data/SectionData" );
	}

	public static SectionData Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new SectionData();
			}
			return instance;
		}
	}

	public void RefreshData() {
		InitData( "Data/SectionData" );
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
