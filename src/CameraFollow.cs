/*
 * Drives a side-scrolling camera that eases its x toward the player and keeps y and z at their
 * starting values. On top of that it adds an optional shake offset and an animated field of view
 * shared with a guide camera. FixedUpdate asks GetGoalPositionByOffset for a target that leads the
 * player in the facing direction and stays outsideOffset inside the xMin–xMax bounds. Shake runs a
 * coroutine that writes random offsets into shakeDelta, which FixedUpdate adds to the position.
 * Start needs the PlayerController and GuideCameraControllor instances to exist already.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class CameraFollow : MonoBehaviour
{

	public static CameraFollow Instance;
	Transform target;
    Camera camera;
    Camera guideCamera;
    
    public float xMin;
    public float xMax;
    public float followSpeed = 6;
    public float boundModifier = 3;
    public float directionOffset = 0.8f;
    public float outsideOffset = 16;

    private Vector3 origPos = Vector3.zero;
    private Vector3 shakeDelta = Vector3.zero;
    private float shakeTime = 0.25f;

    public float fieldOfView = 15;

    void Awake()
    {
		Instance = this;
    }

	void Start()
	{
        target = PlayerController.Instance.transform;
		camera = transform.GetComponent<Camera> ();
        guideCamera = GuideCameraControllor.Instance.transform.GetComponent<Camera>();
		origPos = transform.position;
	}


	void FixedUpdate()
	{
		Vector3 targetPos = GetGoalPositionByOffset();
		// Inside FixedUpdate, Time.deltaTime returns the fixed step. With followSpeed 6 and a 0.02
		// s step, the camera closes 12% of the remaining gap each step.
		float posX = Mathf.Lerp(transform.position.x, targetPos.x, Time.deltaTime * followSpeed);

		transform.position = new Vector3(posX, origPos.y, origPos.z) + shakeDelta;
	}


    private Vector3 GetGoalPositionByOffset()
    {
        if (target == null)
        {
            return transform.position;
        }

        float xdirectionOffset = 0;
        if (PlayerController.Instance.curFaceDirection == FaceDirection.Left)
        {
            xdirectionOffset = -directionOffset;
        }
        else if (PlayerController.Instance.curFaceDirection == FaceDirection.Right)
        {
            xdirectionOffset = directionOffset;
        }

        Vector3 goalPos = target.position;
        goalPos.x += xdirectionOffset;
        // If the range is empty (xMax - xMin below twice outsideOffset), the upper clamp is tested
        // first and wins.
        if (goalPos.x > xMax - outsideOffset)
        {
            goalPos.x = xMax - outsideOffset;
        }
        else if (goalPos.x < xMin + outsideOffset)
        {
            goalPos.x = xMin + outsideOffset;
        }

        return goalPos;
    }

    /// <summary>
    /// Alternative goal that keeps the visible view boundModifier inside the bounds, with edges
    /// measured at the player's depth, instead of clamping the target point.
    /// </summary>
    private Vector3 GetGoalPositionByViewport()
    {
        if (target == null)
        {
            return transform.position;
        }

        float xdirectionOffset = 0;
        if (PlayerController.Instance.curRunDirection == RunDirection.Left)
        {
            xdirectionOffset = -directionOffset;
        }
        else if (PlayerController.Instance.curRunDirection == RunDirection.Right)
        {
            xdirectionOffset = directionOffset;
        }
        else
        {
            xdirectionOffset = 0;
        }

        Vector3 goalPos = target.position;
        goalPos.x += xdirectionOffset;

        Vector3 edgeNewPosT = new Vector3(0, 0, 0);

        Vector3 playerPoint = camera.WorldToViewportPoint(target.position);
        Vector3 rightEdgeWorldPos = camera.ViewportToWorldPoint(new Vector3(1, 1, playerPoint.z));

        // Min with 0 only pulls the goal left, by however far the right view edge passes xMax -
        // boundModifier. The left check below only pushes it right. Both edges are measured from
        // the camera's current position, not the goal.
        edgeNewPosT.x = Mathf.Min(xMax - boundModifier - rightEdgeWorldPos.x, 0);
        goalPos.x = goalPos.x + edgeNewPosT.x;
        
        Vector3 leftEdgeWorldPos = camera.ViewportToWorldPoint(new Vector3(0, 0, playerPoint.z));
        edgeNewPosT.x = Mathf.Max(xMin + boundModifier - leftEdgeWorldPos.x, 0);
        goalPos.x = goalPos.x + edgeNewPosT.x;

        return goalPos;
    }

    public void AddxMax(float addValue)
    {
        xMax += addValue;
    }

    public void AddxMin(float addValue)
    {
        xMin += addValue;
    }

    public void Shake(float offset, float shaketime, float delay = 0f)
    {
        // A nonzero shakeDelta marks a shake in progress, so new requests are dropped until it
        // ends.
        if (shakeDelta != Vector3.zero || offset == 0 || shaketime == 0)
        {
            return;
        }
        shakeTime = shaketime;
        StartCoroutine(ShakeCamera(offset, delay));
    }

    IEnumerator ShakeCamera(float offset, float delay)
    {
        yield return new WaitForSeconds(delay);
        while (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            shakeDelta.x = UnityEngine.Random.Range(-offset, offset);
            shakeDelta.y = UnityEngine.Random.Range(-offset, offset);
            // Yielding 0 resumes next frame, so the offset changes once per frame while shakeTime
            // counts down.
            yield return 0;
        }
        shakeTime = 0;
        shakeDelta = Vector3.zero;
    }
    public void ChangeView(float viewSize)
    {
        // Killing the earlier tween without completing it lets the new one start from the current
        // value.
        DOTween.Kill("ChangeViewId", false);
        DOTween.To(
            () => fieldOfView,
            (x) => { fieldOfView = x; },
            viewSize, 1f).OnUpdate(ChangeViewAnim).SetId("ChangeViewId");
    }
    void ChangeViewAnim()
    {
        // Both cameras get the same value so they stay matched throughout the tween.
        camera.fieldOfView = fieldOfView;
        guideCamera.fieldOfView = fieldOfView;
    }
}
