/*
 * Component that also runs in edit mode, exposing only a public combineNow flag and no other code.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CombineMeshTool : MonoBehaviour {

    public bool combineNow;
}
