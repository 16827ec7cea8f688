/*
 * A pickup whose only addition to the base PropObs pickup is the GetArm sound.
 */
using UnityEngine;

public class WeaponProp : PropObs
{
    public override void GetItem()
    {
        base.GetItem();
        AudioManger.Instance.PlaySound(AudioManger.SoundName.GetArm, 0f);
    }
}
