/*
 * Exposes the PropConfigData table as a lazily created singleton whose getters fetch one column of
 * a row id through the base class's GetProperty. Text columns come back as stored. Numeric columns
 * go through a culture-invariant parse that yields 0 instead of throwing.
 */
using UnityEngine;
using System.Globalization;

public class PropConfigData : IData {
	private static PropConfigData instance;

	/// <summary>
	/// The constructor is private so Instance is the only way to get the object; InitData runs here
	/// once, on first access.
	/// </summary>
	private PropConfigData()
	{
		InitData( "Data/PropConfigData" );
	}

	public static PropConfigData Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new PropConfigData();
			}
			return instance;
		}
	}

	/// <summary>
	/// Calls InitData again with the same path on the existing instance, so callers can reload
	/// without a new object.
	/// </summary>
	public void RefreshData() {
		InitData( "Data/PropConfigData" );
	}

	public string GetName(int id)
	{
		return GetProperty( "Name", id );
	}

	public string GetType(int id)
	{
		return GetProperty ( "Type", id );
	}

	public float GetTime(int id)
	{
		string t = GetProperty ( "Time", id );
		float r;
		bool l = float.TryParse ( t, NumberStyles.Float, CultureInfo.InvariantCulture, out r );
		if( l )
		{
			return r;
		}
		return 0;
	}

    /// <summary>
    /// Parses with invariant culture, so "2.5" gives 2.5 on any device; text that fails to parse,
    /// such as "2,5" or an empty value, gives 0.
    /// </summary>
    private float GetFloat(string name, int id)
    {
        string t = GetProperty(name, id);
        float r;
        bool l = float.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out r);
        if (l)
        {
            return r;
        }
        return 0;
    }

    public float GetAddScore(int id)
    {
        return GetFloat("AddScore", id);
    }

    public float GetAddCoin(int id)
    {
        return GetFloat("AddCoin", id);
    }

    public float GetAddKillScore(int id)
    {
        return GetFloat("AddKillScore", id);
    }

    public float GetAddHp(int id)
    {
        return GetFloat("AddHp", id);
    }

    public float GetAddMp(int id)
    {
        return GetFloat("AddMp", id);
    }
    
}
