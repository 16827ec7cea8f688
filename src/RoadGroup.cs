/*
 * Lays out a road of a given length along local x and reports that length to the camera.
 */
using UnityEngine;

public class RoadGroup : RoadBase
{
    [HideInInspector]
    public float roadLength;

    //确定一些关键点
    public void Init(float roadLength)
    {
        // Length 50 puts the end at x 50, the enter and leave areas at 3 and 47, and the center at
        // 25.
        this.roadLength = roadLength;
        StartPostion.localPosition = Vector3.zero;
        EndPostion.localPosition = new Vector3(roadLength, 0f, 0f);

        EnterCollider.localPosition = StartPostion.localPosition + new Vector3(3f, 0, 0);
        LeaveCollider.localPosition = EndPostion.localPosition - new Vector3(3f, 0, 0);
        CenterCollider.localPosition = (StartPostion.localPosition + EndPostion.localPosition) / 2;

        // Endless mode widens the camera's right limit at once; otherwise the length is queued for
        // CreateSectionManager.CameraAddMax.
        if (PlayerData.Instance.IsWuJinGameMode())
        {
            CameraFollow.Instance.AddxMax(roadLength);
        }
        else
        {
            CreateSectionManager.Instance.roadLengthList.Add(roadLength);
        }
    }
}
