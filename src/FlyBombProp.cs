/*
 * On pickup, runs the base pickup and launches a fly bomb.
 */
using UnityEngine;

public class FlyBombProp : PropObs
{
    public override void GetItem()
    {
        base.GetItem();
        FlyBombManager.Instance.Launch();
    }
}
