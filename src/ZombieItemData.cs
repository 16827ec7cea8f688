/*
 * Serves per-id rows of the zombie item table as typed values. A lazily created singleton loads
 * the table from Data/ZombieItemData through InitData. Each getter asks GetProperty for one named
 * column of the row with the given id, and RefreshData reloads the same path for later lookups.
 */
using System.Globalization;

public class ZombieItemData : IData
{
    private static ZombieItemData instance;
    private ZombieItemData()
    {
        InitData("Data/ZombieItemData");
    }
    public static ZombieItemData Instance
    {
        get
        {
            // Created on first access, so the table is read the first time any getter runs rather
            // than at startup.
            if (instance == null)
            {
                instance = new ZombieItemData();
            }
            return instance;
        }
    }
    /// <summary>
    /// Reloads the table in place; instance stays the same object, so references already held keep
    /// working.
    /// </summary>
    public void RefreshData()
    { 
        InitData("Data/ZombieItemData");
    }
    public string GetItemId(int Id)
    {
        // Returned as stored text; only the getters with a numeric return type parse their cell.
        return GetProperty("ItemId", Id);
    }
    public string GetEditName(int Id)
    {
        return GetProperty("EditName", Id);
    }
    public string GetPrefableName(int Id)
    {
        return GetProperty("PrefableName", Id);
    }
    /// <summary>
    /// The numeric getters parse on every call. An empty or non-numeric cell throws
    /// FormatException; decimals use a dot whatever the device's culture.
    /// </summary>
    public int GetMonLv(int Id)
    {
        return int.Parse(GetProperty("MonLv", Id).ToString());
    }
    public string GetMonType(int Id)
    {
        return GetProperty("MonType", Id);
    }
    public float GetHP(int Id)
    {
        return float.Parse(GetProperty("HP", Id), CultureInfo.InvariantCulture);
    }

    public float GetDamage(int Id)
    {
        return float.Parse(GetProperty("Damage", Id), CultureInfo.InvariantCulture);
    }

    public float GetCoolTime(int Id)
    {
        return float.Parse(GetProperty("CoolTime", Id), CultureInfo.InvariantCulture);
    }

    public float GetMoveSpeed(int Id)
    {
        return float.Parse(GetProperty("MoveSpeed", Id), CultureInfo.InvariantCulture);
    }


    public int GetAddMP(int id)
    {
        // The integer getters parse without a culture argument, unlike the float getters, so they
        // follow the device's current culture. A value like 1.5 in these columns throws.
        return int.Parse(GetProperty("AddMp", id));
    }

    public int GetAddCoin(int id)
    {
        return int.Parse(GetProperty("AddCoin", id));
    }

    public int GetAddJewel(int id)
    {
        return int.Parse(GetProperty("AddJewel", id));
    }

    public int GetAddScore(int id)
    {
        return int.Parse(GetProperty("AddScore", id));
    }


    public float GetAddCoinRate(int id)
    {
        return float.Parse(GetProperty("AddCoinRate", id), CultureInfo.InvariantCulture);
    }

    public float GetAddJewelRate(int id)
    {
        return float.Parse(GetProperty("AddJewelRate", id), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Drop lists and their rates come back as raw cell text; splitting them into items and
    /// matching rates is left to the caller.
    /// </summary>
    public string GetDropFruitArr(int id)
    {
        return GetProperty("DropFruitArr", id);
    }

    public string GetDropFruitRateArr(int id)
    {
        return GetProperty("DropFruitRateArr", id);
    }

    public string GetDropPropArr(int id)
    {
        return GetProperty("DropPropArr", id);
    }

    public string GetDropPropRateArr(int id)
    {
        return GetProperty("DropPropRateArr", id);
    }

    public float GetFlyBombDamagePercent(int id)
    {
        return float.Parse(GetProperty("FlyBombDamagePercent", id), CultureInfo.InvariantCulture);
    }

    public float GetAttackRange(int id)
    {
        return float.Parse(GetProperty("AttackRange", id), CultureInfo.InvariantCulture);
    }


    public float GetAttackFlyDistance(int id)
    {
        return float.Parse(GetProperty("AttackFlyDistance", id), CultureInfo.InvariantCulture);
    }

    public float GetAttackFlyLayDownTime(int id)
    {
        return float.Parse(GetProperty("AttackFlyLayDownTime", id), CultureInfo.InvariantCulture);
    }

}
