/*
 * Scrolls four parallax layers (sky, front, middle, ball) to the left, each built from three
 * side-by-side copies that leapfrog one another. Start clones each given transform twice under the
 * same parent and spreads the three copies about one sprite width apart. Update does nothing while
 * the game is paused or won. The sky always moves, while the other three layers move only when the
 * player is walking and not touching the left side. Any copy whose local x drops below edgeValue
 * is placed just right of the copy that currently sits furthest right.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	public Transform skyTran;
	public Transform frontTran;
	public Transform middleTran;
    public Transform ballTran;

	public float skyMoveSpeed;
	public float frontMoveSpeed;
	public float middleMoveSpeed;
	public float fogMoveSpeed;
    public float ballMoveSpeed;

    public float timeScale = 1;

    /// <summary>
    /// Sprite width of the sky layer, measured once in Start and used as the spacing for all four
    /// layers.
    /// </summary>
    private float len;

    private Transform[] skyTranList = new Transform[3];
    private Transform[] frontTranList = new Transform[3];
    private Transform[] middleTranList = new Transform[3];
    private Transform[] ballTranList = new Transform[3];

    /// <summary>
    /// Index of the rightmost copy in each layer; starts at 2 because Start shifts copy 2 to the
    /// right.
    /// </summary>
    private int lastSkyIndex = 2;
    private int lastFrontIndex = 2;
    private int lastMiddleIndex = 2;
    private int lastballIndex = 2;

    private float edgeValue = -10;
    /// <summary>
    /// Neighbours are spaced len minus this amount apart, so they overlap by this much.
    /// </summary>
    private float offset = 0.02f;

	// Use this for initialization
	void Start () {
        skyTranList[0] = skyTran;
        skyTranList[1] = Instantiate(skyTran);
        skyTranList[1].parent = skyTran.parent;
        skyTranList[2] = Instantiate(skyTran);
        skyTranList[2].parent = skyTran.parent;

        frontTranList[0] = frontTran;
        frontTranList[1] = Instantiate(frontTran);
        frontTranList[1].parent = frontTran.parent;
        frontTranList[2] = Instantiate(frontTran);
        frontTranList[2].parent = frontTran.parent;

        middleTranList[0] = middleTran;
        middleTranList[1] = Instantiate(middleTran);
        middleTranList[1].parent = middleTran.parent;
        middleTranList[2] = Instantiate(middleTran);
        middleTranList[2].parent = middleTran.parent;

        ballTranList[0] = ballTran;
        ballTranList[1] = Instantiate(ballTran);
        ballTranList[1].parent = ballTran.parent;
        ballTranList[2] = Instantiate(ballTran);
        ballTranList[2].parent = ballTran.parent;

        len = skyTran.GetComponent<SpriteRenderer>().bounds.size.x;
        // With len 20 and offset 0.02, the copies end at -19.98, 0 and 19.98 relative to the
        // original spot.
        skyTranList[0].localPosition = skyTranList[0].localPosition + new Vector3(-len + offset, 0, 0);
        skyTranList[2].localPosition = skyTranList[2].localPosition + new Vector3(len - offset, 0, 0);

        frontTranList[0].localPosition = frontTranList[0].localPosition + new Vector3(-len + offset, 0, 0);
        frontTranList[2].localPosition = frontTranList[2].localPosition + new Vector3(len - offset, 0, 0);

        middleTranList[0].localPosition = middleTranList[0].localPosition + new Vector3(-len + offset, 0, 0);
        middleTranList[2].localPosition = middleTranList[2].localPosition + new Vector3(len - offset, 0, 0);

        ballTranList[0].localPosition = ballTranList[0].localPosition + new Vector3(-len + offset, 0, 0);
        ballTranList[2].localPosition = ballTranList[2].localPosition + new Vector3(len - offset, 0, 0);

        
	}
	
	// Update is called once per frame
	void Update () {

        if (GameData.Instance.IsPause || GameData.Instance.IsWin)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            if (skyTranList[i].localPosition.x < edgeValue)
            {
                // Trace: copy 0 crosses the edge first and is placed 19.98 right of copy 2, making
                // 0 the rightmost. Copy 1 later goes right of copy 0. The index thus cycles 2, 0,
                // 1, matching the order in which copies leave.
                skyTranList[i].localPosition = skyTranList[lastSkyIndex].localPosition + new Vector3(len - offset, 0, 0);
                lastSkyIndex = (lastSkyIndex + 1) % 3;
            }
            // Translate with three floats moves in local space; timeScale scales every layer's
            // speed together.
            skyTranList[i].Translate((-skyMoveSpeed) * timeScale * Time.deltaTime, 0, 0);
        }
        // The front, middle and ball layers stop while the player stands still or touches the left
        // side, so only the sky keeps drifting.
        if (PlayerController.Instance.isWalking && !PlayerController.Instance.isTouchLeft)
        {
            for (int i = 0; i < 3; i++)
            {
                if (frontTranList[i].localPosition.x < edgeValue)
                {
                    frontTranList[i].localPosition = frontTranList[lastFrontIndex].localPosition + new Vector3(len - offset, 0, 0);
                    lastFrontIndex = (lastFrontIndex + 1) % 3;
                }
                frontTranList[i].Translate((-frontMoveSpeed) * timeScale * Time.deltaTime, 0, 0);
            }

            for (int i = 0; i < 3; i++)
            {
                if (middleTranList[i].localPosition.x < edgeValue)
                {
                    middleTranList[i].localPosition = middleTranList[lastMiddleIndex].localPosition + new Vector3(len - offset, 0, 0);
                    lastMiddleIndex = (lastMiddleIndex + 1) % 3;
                }
                middleTranList[i].Translate((-middleMoveSpeed) * timeScale * Time.deltaTime, 0, 0);
            }

            for (int i = 0; i < 3; i++)
            {
                if (ballTranList[i].localPosition.x < edgeValue)
                {
                    ballTranList[i].localPosition = ballTranList[lastballIndex].localPosition + new Vector3(len - offset, 0, 0);
                    lastballIndex = (lastballIndex + 1) % 3;
                }
                ballTranList[i].Translate((-ballMoveSpeed) * timeScale * Time.deltaTime, 0, 0);
            }
            
        }

    }
}
