/*
 * Applies per-placement overrides by reflection. The info string is split on ';' and each piece is
 * split at its first '='. SetField then checks the object's MonoBehaviours in component order for
 * a public instance field with that name. The first component with such a field of a supported
 * type gets the converted value and the search stops, so a name shared by two components sets only
 * the first.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 摆放数据里的附加信息："名字=值" 用 ';' 分隔，写到物体上各组件同名的 public 字段
/// （int/float/bool/string/枚举）。null 或空字符串什么也不做。
/// 例："moveDelayTime=2;moveUseTime=0.5"（之后的 SetData 会覆盖它从表里读的字段）
/// </summary>
public class ItemOtherInfo : SingletonBase<ItemOtherInfo>
{
    public void SetOtherInfoOfTrans(Transform trans, string otherInfo)
    {
        if (string.IsNullOrEmpty(otherInfo))
            return;

        MonoBehaviour[] components = trans.GetComponents<MonoBehaviour>();
        string[] pairs = otherInfo.Split(';');
        for (int i = 0; i < pairs.Length; i++)
        {
            string pair = pairs[i].Trim();
            int index = pair.IndexOf('=');
            string fieldName = pair.Substring(0, index).Trim();
            string value = pair.Substring(index + 1).Trim();
            SetField(components, fieldName, value);
        }
    }

    private void SetField(MonoBehaviour[] components, string fieldName, string value)
    {
        for (int i = 0; i < components.Length; i++)
        {
            FieldInfo field = components[i].GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.Instance);
            if (field == null)
                continue;

            Type type = field.FieldType;
            object converted;
            // A field of an unsupported type is skipped and the search moves on to the next
            // component. Numbers parse with the invariant culture, so "0.5" means one half under
            // any locale.
            if (type.IsEnum)
                converted = Enum.Parse(type, value);
            else if (type == typeof(int))
                converted = int.Parse(value, CultureInfo.InvariantCulture);
            else if (type == typeof(float))
                converted = float.Parse(value, CultureInfo.InvariantCulture);
            else if (type == typeof(bool))
                converted = bool.Parse(value);
            else if (type == typeof(string))
                converted = value;
            else
                continue;

            field.SetValue(components[i], converted);
            return;
        }
    }
}
