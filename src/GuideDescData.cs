/*
 * Lazy singleton over the "Data/GuideDescData" table. Each getter reads one column for a guide
 * step through GetProperty and converts the text. Enum columns go through Enum.Parse and IsUse
 * through bool.Parse, and both throw on text that doesn't match.
 */
using UnityEngine;
using System.Globalization;

/// <summary>
/// 新手引导步骤表，Id = 步骤 1..5。
/// </summary>
public class GuideDescData : IData
{
	#region 单件

	private static GuideDescData instance;
	private GuideDescData()
	{
		InitData("Data/GuideDescData");
	}

	public static GuideDescData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GuideDescData();
			}

			return instance;
		}
	}
	#endregion

	/// <summary>
	/// 气泡箭头方向
	/// </summary>
	public DirectionType GetDirectionType(int Id)
	{
		return (DirectionType)System.Enum.Parse(typeof(DirectionType), GetProperty("DirectionType", Id));
	}

	public string GetDesc(int Id)
	{
		return GetProperty("Desc", Id);
	}

	/// <summary>
	/// 气泡偏移，格式 x*y*z
	/// </summary>
	public Vector3 GetPosition(int Id)
	{
		return ParseVector3(GetProperty("Position", Id));
	}

	public UIGuideType GetUIGuideType(int Id)
	{
		return (UIGuideType)System.Enum.Parse(typeof(UIGuideType), GetProperty("UIGuideType", Id));
	}

	/// <summary>
	/// 是否显示气泡提示（True/False）
	/// </summary>
	public bool IsUse(int Id)
	{
		return bool.Parse(GetProperty("IsUse", Id));
	}

	/// <summary>
	/// "Finger" 显示手指引导，其它（Dialog）显示对话框
	/// </summary>
	public string GetBoxType(int Id)
	{
		return GetProperty("BoxType", Id);
	}

	private Vector3 ParseVector3(string str)
	{
		string[] valueArray = str.Split('*');
		// Splits on '*' and parses with the invariant culture, so a '.' decimal reads the same
		// under any device locale; "0*1.5*0" gives (0, 1.5, 0).
		return new Vector3(float.Parse(valueArray[0], CultureInfo.InvariantCulture), float.Parse(valueArray[1], CultureInfo.InvariantCulture), float.Parse(valueArray[2], CultureInfo.InvariantCulture));
	}
}
