/*
 * Spawns the visuals for drops, and picks rewards by a weighted roll over pipe-separated id and
 * rate strings. It spawns fruit, props, power, text, item, damage-number and label objects from
 * named pools. Most popups are placed by converting a world position into UI-camera space, so they
 * line up with gameplay. Init must run first, because it looks up both cameras and both pools.
 * Recycle despawns objects into the drop item pool.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class DropItemManage : SingletonBase<DropItemManage>
{
    private SpawnPool dropItemPool;
    private SpawnPool propItemPool;
    private float radius;
    private float angle;

    private Camera mainCamera;

    private Camera uiCamera;

    private List<Transform> dropItemList = new List<Transform>();

    public void Init()
    {
        mainCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
        uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
        dropItemPool = PoolManager.Pools["DropItemPool"];
        propItemPool = PoolManager.Pools["ItemPool"];
    }

    /// <summary>
    /// These hold the result of the last GetDropIndex call. DropFruit and DropProp read dropIdArr
    /// right after the roll, so the parsed arrays are shared between the roll and the spawn.
    /// </summary>
    private int dropIndex;
    private int[] dropIdArr;
    private float[] dropRateArr;
    /// <summary>
    /// Rolls an integer from 1 to 100 and walks the ids, adding each rate times 100 to a running
    /// total; the first id whose total reaches the roll wins. Example: rates 0.2|0.5 with a roll of
    /// 60 give totals 20 then 70, so the result is index 1. Returns -1 if either string fails to
    /// parse or the rates add up to less than the roll. Ids past the end of the rate list add
    /// nothing.
    /// </summary>
    int GetDropIndex(string dropIdArrStr, string dropRateArrStr)
    {
        dropIdArr = ConvertTool.StringToAnyTypeArray<int>(dropIdArrStr, '|');
        dropRateArr = ConvertTool.StringToAnyTypeArray<float>(dropRateArrStr, '|');

        if (dropIdArr == null || dropRateArr == null)
        {
            return -1;
        }

        float rateTotal = 0f;
        int rateCount = UnityEngine.Random.Range(1, 100 + 1);
        for (int i = 0; i < dropIdArr.Length; i++)
        {
            if (i >= dropRateArr.Length)
            {
                rateTotal += 0;
                continue;
            }
            else
            {
                rateTotal += dropRateArr[i] * 100;
            }

            if (rateCount <= rateTotal)
            {
                return i;
            }
        }

        return -1;
    }

    public void DropFruit(Vector3 worldPos, string dropFruitArr, string dropFruitRateArr)
    {
        dropIndex = GetDropIndex(dropFruitArr, dropFruitRateArr);

        if (dropIndex == -1)
        {
            return;
        }

        var item = dropItemPool.Spawn(RewardData.Instance.GetIconName(dropIdArr[dropIndex]));
        var itemType = RewardData.Instance.GetItemType(dropIdArr[dropIndex]);
        // The reward is counted in GameData's per-type tally at the moment it drops, not when it
        // is collected.
        GameData.Instance.RewardDictionary[itemType] += 1;
        // The fruit icon lives in UI space: the position is converted, flattened to z 0, and
        // lifted 60 units above the hit point.
        Vector3 pos = GetUIPos(worldPos);
        pos.z = 0;
        pos = pos + new Vector3(0, 60, 0);

        // The landing point comes from ToolController.GetDropPosition with radius 60 and an angle
        // of 135 when the player faces left, or 45 otherwise.
        radius = 60;
        if (PlayerController.Instance.curFaceDirection == FaceDirection.Left)
        {
            angle = 135;
        }
        else
        {
            angle = 45;
        }

        Vector3 dropPosition = ToolController.GetDropPosition(pos, radius, angle);
        item.GetComponent<DropFruit>().Move(pos, dropPosition);
    }

    public void DropProp(Vector3 worldPos, string dropPropArr, string dropPropRateArr)
    {
        dropIndex = GetDropIndex(dropPropArr, dropPropRateArr);

        if (dropIndex == -1)
        {
            return;
        }

        // Props stay in world space. Each one is placed at worldPos and activated, then Init runs
        // before SetData; Init may hide the prop again, as ColorEggProp does.
        var item = propItemPool.Spawn(PropItemData.Instance.GetPrefableName(dropIdArr[dropIndex]));
        item.position = worldPos;
        item.gameObject.SetActive(true);
        item.GetComponent<PropObs>().Init();
        item.GetComponent<PropObs>().SetData(dropIdArr[dropIndex]);
    }

    /// <summary>
    /// 掉落能量条
    /// </summary>
    /// <param name="worldPos"></param>
    public void DropPower(Vector3 worldPos)
    {
        var item = dropItemPool.Spawn("PowerPS");
        if (item == null)
        {
            return;
        }
        Vector3 pos = GetUIPos(worldPos);
        pos.z = 0;
        pos = pos + new Vector3(0, 60, 0);

        // Uses the same radius as fruit, but steeper angles: 120 when facing left, 60 otherwise.
        radius = 60;
        if (PlayerController.Instance.curFaceDirection == FaceDirection.Left)
        {
            angle = 120;
        }
        else
        {
            angle = 60;
        }

        Vector3 dropPosition = ToolController.GetDropPosition(pos, radius, angle);
        item.GetComponent<DropPower>().Move(pos, dropPosition);
    }

    public void DropText(string textName)
    {
        var item = dropItemPool.Spawn(textName);
        // Drop text always appears at a fixed position instead of at a hit point.
        item.position = new Vector3(0, 100, 0);
        item.gameObject.SetActive(true);
        item.GetComponent<DropText>().Show();
    }

    public void DropItem(PlayerData.ItemType itemType, Vector3 worldPos, int itemCount)
    {
        var item = dropItemPool.Spawn("DropItem");
        if (item == null)
        {
            return;
        }
        var uiPos = GetUIPos(worldPos);
        uiPos.z = 0;
        item.localPosition = uiPos + new Vector3(0, 60, 0);
        item.GetComponent<DropItem>().Show(itemType, itemCount);
    }

    /// <summary>
    /// Projects the point through the main camera to screen pixels, then back through the UI
    /// camera. Callers still zero z and add their own vertical lift to the result.
    /// </summary>
    Vector3 GetUIPos(Vector3 worldPos)
    {
        Vector3 screenPos = mainCamera.WorldToScreenPoint(worldPos);
        screenPos.z = 0;
        Vector3 uiPos = uiCamera.ScreenToWorldPoint(screenPos);

        return uiPos;
    }

    public void DropHurtValue(Vector3 worldPos,int hurtvalue, bool isCritical = false)
    {
        var item = dropItemPool.Spawn("HurtShowItem");
        if (item == null)
        {
            return;
        }
        var uiPos = GetUIPos(worldPos);
        uiPos.z = 0;
        // Damage numbers start 50 units above the hit point; HurtShowItem then moves them further
        // up.
        uiPos.y += 50;
        item.GetComponent<HurtShowItem>().Show(uiPos, hurtvalue, isCritical);
    }

    public void ShowLabel(string str = "")
    {
        var item = dropItemPool.Spawn("ShowLabel");
        ShowLabel label = item.GetComponent<ShowLabel>();
        label.Show(str);
    }

    /// <summary>
    /// DropItem, DropPower, DropText and HurtShowItem call this when their animations finish, and
    /// it despawns into the drop item pool only.
    /// </summary>
    public void Recycle(Transform itemTran)
    {
        dropItemPool.Despawn(itemTran);
    }
}
