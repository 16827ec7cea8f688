/*
 * On pickup, plays a pickup sound and adds one badge.
 */
using UnityEngine;

public class BadgeProp : PropObs
{
    public override void GetItem()
    {
        base.GetItem();
        AudioManger.Instance.PlaySound(AudioManger.SoundName.BloodBottle);
        GameData.Instance.curBadge++;
    }
}
