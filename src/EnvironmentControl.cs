/*
 * Builds an endless level from randomly chosen segment prefabs spawned from the EnvironmentPool
 * pool. Each segment is joined so that its StartPoint child sits on the previous segment's
 * EndPoint. Init lays out three segments, and Update then calls Check every 11th frame. Check
 * appends a segment when the player is within 50 units of the last EndPoint, and despawns the
 * first once the player is more than 80 past its EndPoint. Every spawned segment goes through
 * DealBgByQuality, which picks between the shared background object and the segment's own BG
 * child.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class EnvironmentControl : MonoBehaviour
{
    public static EnvironmentControl Instance = null;
    public Camera mainCamera;
    public GameObject backGround;
    public Transform[] envParts;
    List<Transform> envList = new List<Transform>();

    Vector3 beginPoint = new Vector3(0, 0, 0);
    Vector3 posTemp = Vector3.zero;

    SpawnPool pool;
    int checkCount;
    Transform frontTran;
    Transform lastTran;
    bool isUpMove;
    Transform cameraTran;
    float offset;

    private void Awake()
    {
        Instance = this;
    }

    void DealBgByQuality(GameObject bg)
    {
        if(mainCamera == null || backGround == null)
        {
            return;
        }
        if (QualitySetting.IsHighQuality)
        {
            // High quality clears only depth and shows the shared background; otherwise the camera
            // fills a solid colour and shows the segment's own BG.
            mainCamera.clearFlags = CameraClearFlags.Depth;
            backGround.SetActive(true);
            bg.SetActive(false);
        }
        else
        {
            mainCamera.clearFlags = CameraClearFlags.SolidColor;
            mainCamera.backgroundColor = new Color(14 / 255f, 138 / 255f, 1, 1);
            backGround.SetActive(false);
            bg.SetActive(true);
        }
    }

	void Start () {
	    pool = PoolManager.Pools["EnvironmentPool"];
	    Init();
	}
	
	void Update () {

	    checkCount++;
	    // The counter resets at 11, so Check runs on every 11th frame rather than every frame.
	    if (checkCount > 10)
	    {
	        checkCount = 0;
	        Check();
	    }
	}

    void Init()
    {
        for (int i = 0; i < 3; i++)
        {
            Transform part = GetRandomPart();
            // Each segment needs BG, StartPoint and EndPoint children; a missing one yields null
            // and the following access throws.
            DealBgByQuality(part.Find("BG").gameObject);
            part.parent = transform;
            envList.Add(part);
        }
        envList[0].localPosition = beginPoint;
        for (int i = 1; i < 3; i++)
        {
            Transform preEndPoint = GetChildByName(envList[i-1],"EndPoint");
            Transform nextStartPoint = GetChildByName(envList[i],"StartPoint");
            // The root's offset from its StartPoint is kept so that the root can be placed
            // relative to the new join point.
            Vector3 offset = envList[i].position - nextStartPoint.position;
            nextStartPoint.position = preEndPoint.position;
            envList[i].position = nextStartPoint.position + offset;

            // Moving the root also dragged the start point, so it is set again. This restores its
            // original local offset while the root keeps its new placement.
            nextStartPoint.position = preEndPoint.position;
        }
        frontTran = GetChildByName(envList[0], "EndPoint");
        lastTran = GetChildByName(envList[2], "EndPoint");
        posTemp = transform.position;
        cameraTran = CameraFollow.Instance.transform;
        offset = CameraFollow.Instance.transform.position.y - transform.position.y;
    }

    void GenerateNext()
    {
        Transform newPart = GetRandomPart();
        DealBgByQuality(newPart.Find("BG").gameObject);
        newPart.parent = transform;
        envList.Add(newPart);
        int lastIndex = envList.Count - 1;
        Transform preEndPoint = GetChildByName(envList[lastIndex - 1], "EndPoint");
        Transform nextStartPoint = GetChildByName(envList[lastIndex], "StartPoint");
        // Same join as in Init: the StartPoint is moved onto the previous EndPoint and the root
        // follows at its original offset.
        Vector3 offset = envList[lastIndex].position - nextStartPoint.position;
        nextStartPoint.position = preEndPoint.position;
        envList[lastIndex].position = nextStartPoint.position + offset;
        nextStartPoint.position = preEndPoint.position;

        lastTran = GetChildByName(envList[lastIndex], "EndPoint");
    }

    void RecyclePre()
    {
        pool.Despawn(envList[0]);
        envList.RemoveAt(0);
        // frontTran always tracks the EndPoint of the oldest live segment.
        frontTran = GetChildByName(envList[0], "EndPoint");
    }

    void Check()
    {
        if (lastTran.position.x - PlayerController.Instance.transform.position.x < 50)
        {
            GenerateNext();
        }
        if (PlayerController.Instance.transform.position.x - frontTran.position.x > 80)
        {
            RecyclePre();
        }
    }

    void CheckOutEdge()
    {
        if (CameraFollow.Instance.transform.position.y - transform.position.y > 35 || CameraFollow.Instance.transform.position.y - transform.position.y < 25)
        {
            posTemp.x = transform.position.x;
            posTemp.y = transform.position.y;
            posTemp.z = transform.position.z;
            transform.position = posTemp;
        }
    }

    void MoveCall()
    {
        isUpMove = false;
    }

    Transform GetRandomPart()
    {
        int len = envParts.Length;
        // Integer Random.Range excludes the upper bound, so any index of envParts can be picked;
        // an empty array gives 0, and the access throws.
        int index = Random.Range(0,len);
        Transform tran = pool.Spawn(envParts[index].name);
        return tran;
    }

    Transform GetChildByName(Transform trans, string name)
    {
        for (int i = 0; i < trans.childCount; i++)
        {
            if(trans.GetChild(i).name == name)
            {
                return trans.GetChild(i);
            }
        }
        return null;
    }
}
