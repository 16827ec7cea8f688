// Stand-in for 2D Toolkit's UI input: the UI camera's raycast filter and a pressable item with its events.
using System;
using UnityEngine;

public class tk2dUICamera : MonoBehaviour
{
    // The raycast mask filtered by the camera's culling mask; the host sets it for the scene's UI camera.
    public LayerMask FilteredMask;
}

public class tk2dUIItem : MonoBehaviour
{
    public event Action OnDown, OnUp, OnClick;
    bool isPressed;

    public bool IsPressed { get { return isPressed; } }

    public void SimulateOnDown()
    {
        isPressed = true;
        if (OnDown != null) OnDown();
    }

    // OnUp, then OnClick if it was pressed; not pressed afterwards.
    public void SimulateOnUp()
    {
        bool wasPressed = isPressed;
        isPressed = false;
        if (OnUp != null) OnUp();
        if (wasPressed && OnClick != null) OnClick();
    }
}
