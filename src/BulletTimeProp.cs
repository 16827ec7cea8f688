/*
 * On pickup, starts bullet time through the UI controller unless already active.
 */
using UnityEngine;

public class BulletTimeProp : PropObs
{
    public override void GetItem()
    {
        base.GetItem();
        if (!GameData.Instance.IsBulletTime)
        {
            GamePlayerUIControllor.Instance.StartBulletTime();
        }
    }
}
