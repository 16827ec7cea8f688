/*
 * A pickup that starts the protect shield through the player UI.
 */
using UnityEngine;

public class ShieldProp : PropObs
{
    public override void GetItem()
    {
        base.GetItem();
        // The check skips the start while a shield is already active.
        if (!GameData.Instance.IsProtectShield)
        {
            GamePlayerUIControllor.Instance.StartProtectShield();
        }
    }
}
