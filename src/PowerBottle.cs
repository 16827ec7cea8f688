/*
 * A pickup that plays the PowerBottle sound and adds maxMp to curMp.
 */
using UnityEngine;

public class PowerBottle : PropObs
{
    public override void GetItem()
    {
        base.GetItem();
        AudioManger.Instance.PlaySound(AudioManger.SoundName.PowerBottle, 0f);
        GameData.Instance.curMp += GameData.Instance.maxMp;
    }
}
