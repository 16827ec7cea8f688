/*
 * A collectible prop that hides itself on spawn unless the pay version type is neither of two
 * excluded ones, the exchange activity is enabled and a random roll passes. Picking it up plays
 * the coin sound, adds one ColorEgg item and shows a label.
 */
using UnityEngine;

public class ColorEggProp : PropObs
{
    public override void Init()
    {
        base.Init();

        var payVersionType = PlatformSetting.Instance.PayVersionType;
        if (payVersionType == PayVersionItemType.ShenHe || payVersionType == PayVersionItemType.GuangDian)
        {
            gameObject.SetActive(false);
            return;
        }

        if (!ExchangeActivityData.Instance.GetActivityEnable())
        {
            gameObject.SetActive(false);
            return;
        }

        // Random.value lies in 0 to 1, so a probability of 0.3 keeps the prop only for rolls up to
        // 0.3, and a probability of 1 always keeps it.
        if (Random.value > ExchangeActivityData.Instance.GetProbability())
        {
            gameObject.SetActive(false);
            return;
        }
    }

    public override void GetItem()
    {
        base.GetItem();
        AudioManger.Instance.PlaySound(AudioManger.SoundName.GetCoin, 0);
        SingletonBase<PlayerData>.Instance.AddItemNum(PlayerData.ItemType.ColorEgg, 1);

        SingletonBase<DropItemManage>.Instance.ShowLabel("收集彩蛋");
    }
}
