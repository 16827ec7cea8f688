/*
 * On pickup, runs the base pickup and adds 10 coins.
 */
using UnityEngine;

public class CoinProp : PropObs
{
    public override void GetItem()
    {
        base.GetItem();
        GameData.Instance.curCoin += 10;
    }
}
