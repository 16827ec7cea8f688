/*
 * Parses separated text into a typed array, giving null rather than a partial result on failure.
 */
using System;

public static class ConvertTool
{
    /// <summary>
    /// 把 "1|2|3" 这样的文本按分隔符转成数组；文本为空或有一项转换失败时返回 null。
    /// </summary>
    public static T[] StringToAnyTypeArray<T>(string str, char separator)
    {
        if (string.IsNullOrEmpty(str))
        {
            return null;
        }

        string[] strArr = str.Split(separator);
        T[] result = new T[strArr.Length];
        try
        {
            for (int i = 0; i < strArr.Length; i++)
            {
                // Convert.ChangeType uses the current culture. For "1|x|3" as int, "x" throws
                // FormatException and the whole call returns null.
                result[i] = (T)Convert.ChangeType(strArr[i], typeof(T));
            }
        }
        catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
        {
            return null;
        }
        return result;
    }
}
