/*
 * On pickup, calls GameData.WeaponDamageAdd with 1.3 and 5 after the base pickup.
 */
using UnityEngine;

public class DamageDoubleProp : PropObs
{
    public override void GetItem()
    {
        base.GetItem();
        GameData.Instance.WeaponDamageAdd(1.3f, 5f);
    }
}
