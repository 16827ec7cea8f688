/*
 * Road segment that stores its table key and places its enter and leave colliders 3 units inside
 * its start and end points.
 */
using UnityEngine;
public class Road : RoadBase
{
    [HideInInspector]
    public int tableIndex;
    public void Init(int tableIndex)
    {
        this.tableIndex = tableIndex;
        // Example: start local x -10 puts the enter collider at -7; end local x 10 puts the leave
        // collider at 7.
        EnterCollider.localPosition = StartPostion.localPosition + new Vector3(3, 0, 0);
        LeaveCollider.localPosition = EndPostion.localPosition - new Vector3(3, 0, 0);
    }
}
