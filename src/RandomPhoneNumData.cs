/*
 * A singleton that reads PhoneNum strings by row id from a table in a subfolder path. Only the
 * constructor calls InitData, so this class never reloads it.
 */
using UnityEngine;

public class RandomPhoneNumData : IData {
	private static RandomPhoneNumData instance;

	private RandomPhoneNumData()
	{
		InitData( "Data/RandomPhoneNumData/PhoneNumData" );
	}

	public static RandomPhoneNumData Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new RandomPhoneNumData();
			}
			return instance;
		}
	}

	public string GetPhoneNumber(int id)
	{
		return GetProperty("PhoneNum",id);
	}
}
