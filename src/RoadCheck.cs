/*
 * Streams road segments as the object carrying this trigger passes markers. A "RoadStart" marker
 * recycles the road in front if it has not been recycled already. A "RoadEnd" marker reads the
 * owning Road's tableIndex and asks the manager to create the next road unless the road two
 * indices ahead already exists, then performs the same recycle check.
 */
using UnityEngine;

/// <summary>
/// 检测赛道创建
/// </summary>
public class RoadCheck : MonoBehaviour
{
    private Road roadScr;

    /// <summary>
    /// 上一个路段数据的ID值
    /// </summary>
    private int tableIndex;

    /// <summary>
    /// 玩家触发赛道检测
    /// </summary>
    /// <param name="col"></param>
    private void OnTriggerEnter(Collider col)
    {
        // 判断撞到的是否是赛道首部
        if (col.CompareTag("RoadStart"))
        {
            // 检测赛道是否已经被回收
            if (!CreateRoadManager.Instance.CheckFrontRoadRecycle())
            {
                // 滚动回收上一个赛道
                CreateRoadManager.Instance.RecycleFrontRoad();
            }
        }
        // 判断撞到的是否是赛道尾部
        else if (col.CompareTag("RoadEnd"))
        {
            // The marker's parent carries the Road. For a road with tableIndex 5, the check asks
            // whether road 7 exists, and CreateNextRoad is called only if it does not.
            roadScr = col.transform.parent.GetComponent<Road>();
            // 获取上上个路段的索引值 
            tableIndex = roadScr.tableIndex + 2;

            // 检测赛道是否已经被创建出来了
            if (!CreateRoadManager.Instance.CheckRoadCreateById(tableIndex))
            {
                // 滚动创建下一个赛道
                CreateRoadManager.Instance.CreateNextRoad();
            }

            // 检测赛道是否已经被回收
            if (!CreateRoadManager.Instance.CheckFrontRoadRecycle())
            {
                // 滚动回收上一个赛道
                CreateRoadManager.Instance.RecycleFrontRoad();
            }
        }
        else if (col.CompareTag("MiddleRoadStart"))
        {
        }
        else if (col.CompareTag("MiddleRoadEnd"))
        {
            roadScr = col.transform.parent.GetComponent<Road>();
            tableIndex = roadScr.tableIndex + 2;
        }
    }
}
