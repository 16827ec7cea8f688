/*
 * Empty component that runs in edit mode and defines no behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MeshRenderSettingTool : MonoBehaviour
{

}
