/*
 * Edit-mode tool that lays out its children on a circle when the rank checkbox is ticked. Each
 * child gets the current angle, then the angle advances by angleDelta. Every child is also offset
 * by spiralPosDelta times its index, which turns the circle into a spiral.
 */
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
public class RoadRankTool : MonoBehaviour {

    public RankMode rankMode = RankMode.None;
    public bool rank = false;

    private Transform[] childs;

    public Vector3 spiralPosDelta = Vector3.zero;
    public Vector3 spiralPosCenter = Vector3.zero;
    public float R = 150;
    public float angleDelta = 20.0f;
    public  float angle = 0.0f;
    

    void Start () {
		
	}
	
	void Update () {
        if (rank) {
            // Resetting the flag makes each tick of the checkbox trigger exactly one layout pass.
            rank = false;
            RankChild();
        }
    }

    private void RankChild() {
        if(rankMode== RankMode.None) {
            return;
        }
        switch (rankMode) {
            case RankMode.Spiral:
                for(int i = 0; i < transform.childCount; i++) {
                    transform.GetChild(i).localPosition = getPosition(i, angle, spiralPosCenter);
                    // The angle field keeps accumulating, so a second pass continues from where
                    // the last one ended.
                    angle += angleDelta;
                }
                break;
        }
    }

    private Vector3 getPosition(int i, float _angle, Vector3 _centerposition) {
        // The input is scaled by PI/360, so an angle of 20 becomes about 0.1745 radians.
        float angle = _angle / 360 * Mathf.PI ;
        float x = Mathf.Cos(angle);
        float z = Mathf.Sin(angle);

        float newx = _centerposition.x + R * x;
        float newz = _centerposition.z + R * z;

        // Height starts at zero, and index 3 adds three times spiralPosDelta.
        Vector3 pos = new Vector3(newx, 0, newz) + spiralPosDelta * i;

        return pos;
    }
}
