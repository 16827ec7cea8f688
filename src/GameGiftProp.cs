/*
 * A pickup that hides itself on Init when IsWuJinGameMode is true or when neither the paid nor the
 * free gift state is set for the selected level; otherwise it bobs and pulses forever. Picking it
 * up pauses the game and opens the MustKillGiftControllor dialog, passing FlyBombManager's Launch
 * as the handler.
 */
using DG.Tweening;
using UnityEngine;

public class GameGiftProp : PropObs
{
    public Transform moveTran;

    public override void Init()
    {
        base.Init();
        if (SingletonBase<PlayerData>.Instance.IsWuJinGameMode())
        {
            base.gameObject.SetActive(false);
            return;
        }
        if (!LevelData.Instance.GetYizeGiftState(SingletonBase<PlayerData>.Instance.GetSelectedLevel()) && !LevelData.Instance.GetFreeYizeGiftState(SingletonBase<PlayerData>.Instance.GetSelectedLevel()))
        {
            base.gameObject.SetActive(false);
            return;
        }
        // With -1 loops and Yoyo, it rises 0.3 local units over 2 seconds, sinks back, and repeats
        // indefinitely.
        this.moveTran.DOLocalMove(this.moveTran.localPosition + new Vector3(0f, 0.3f, 0f), 2f, false).SetLoops(-1, LoopType.Yoyo);
        // Starting at 0.9 makes the scale tween pulse between 0.9 and 1 in step with the bob.
        this.moveTran.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        this.moveTran.DOScale(Vector3.one, 2f).SetLoops(-1, LoopType.Yoyo);
    }

    public override void GetItem()
    {
        base.GetItem();
        GameController.Instance.PauseGame();
        // The free state is checked first, so a level with both states set shows the FreeMustKill
        // offer and sends no gift event.
        if (LevelData.Instance.GetFreeYizeGiftState(SingletonBase<PlayerData>.Instance.GetSelectedLevel()))
        {
            MustKillGiftControllor.Instance.Show(PayType.FreeMustKill, new MustKillGiftControllor.GiftBuyEventHandler(SingletonBase<FlyBombManager>.Instance.Launch), true);
        }
        else
        {
            CollectInfoEvent.SendGiftEvent(CollectInfoEvent.EventType.Gift_MustKill, GiftEventType.Auto, new string[0]);
            MustKillGiftControllor.Instance.Show(PayType.MustKill, new MustKillGiftControllor.GiftBuyEventHandler(SingletonBase<FlyBombManager>.Instance.Launch), true);
        }
    }
}
