/*
 * On pickup, plays a sound and heals 30% of maximum HP, e.g. 30 for 100.
 */
using UnityEngine;

public class BloodProp : PropObs
{
    public override void GetItem()
    {
        base.GetItem();
        AudioManger.Instance.PlaySound(AudioManger.SoundName.BloodBottle);
        float addHp = GameData.Instance.maxHp * 0.3f;
        GameData.Instance.curHp += addHp;
    }
}
