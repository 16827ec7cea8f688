using UnityEngine;

/// <summary>
/// 处理CSV文件的工具
/// </summary>
public class CSVFileTool {

	/// <summary>
	/// Holds no state and no logic; constructing it has no effect.
	/// </summary>
	public CSVFileTool()
    {
    }
}
