/*
 * A pooled UI popup that shows a coin or jewel icon with an "x" count. It rises by a per-type
 * offset, flies to a fixed point, and then returns itself to DropItemManage's pool. Show must be
 * called after spawning, because it sets the offset and starts the movement coroutine.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class DropItem : MonoBehaviour
{
    public tk2dSprite typeSprite;

    public EasyFontTextMesh countText;

    private Vector3 offsetPos;
    public Vector3 coinOffsetPos = new Vector3(0, 120, 0);
    public Vector3 jewelOffsetPos = new Vector3(0, 80, 0);

    private Vector3 targetPos = new Vector3(-105.3f, 195, 0);

    public void Show(PlayerData.ItemType itemType, int itemCount)
    {
        // Any item type other than Coin gets the jewel icon and the jewel offset.
        if (itemType == PlayerData.ItemType.Coin)
        {
            typeSprite.SetSprite("coin_icon");
            offsetPos = coinOffsetPos;
        }
        else
        {
            typeSprite.SetSprite("jewel_icon");
            offsetPos = jewelOffsetPos;
        }
        countText.text = "x" + itemCount;

        StartCoroutine("IEMove");
    }

    IEnumerator IEMove()
    {
        transform.DOMove(transform.position + offsetPos, 0.4f).SetEase(Ease.OutExpo);

        // Waits out the 0.4s rise plus a 0.3s hold before starting the flight to targetPos.
        yield return new WaitForSeconds(0.4f + 0.3f);

        transform.DOMove(targetPos, 0.7f).SetEase(Ease.OutExpo);

        // The extra 0.1s lets the 0.7s tween finish before the object is deactivated and
        // despawned.
        yield return new WaitForSeconds(0.7f + 0.1f);

        Recycle();
    }

    void Recycle()
    {
        gameObject.SetActive(false);
        SingletonBase<DropItemManage>.Instance.Recycle(transform);
    }
}
