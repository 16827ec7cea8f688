/*
 * instance is assigned before Init runs, so an Init that reads Instance gets the same object back
 * instead of creating another. isInited is a per-object field, so a newly found or created object
 * gets its own single Init.
 */
using UnityEngine;

/// <summary>
/// 场景单件基类：Instance 先找场景里已有的 T，没有就新建一个名为 T 的 GameObject 挂上 T，
/// 并且每个实例只调用一次 Init。实例被销毁后（== null）下次访问会重新查找/创建。
/// 不用 Awake 注册，子类可以自由声明自己的 Awake。
/// </summary>
public abstract class MonoSingletonBase<T> : MonoBehaviour where T : MonoSingletonBase<T>
{
    private static T instance;
    private bool isInited = false;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    instance = go.AddComponent<T>();
                }
                if (!instance.isInited)
                {
                    instance.isInited = true;
                    instance.Init();
                }
            }
            return instance;
        }
    }

    public abstract void Init();
}
