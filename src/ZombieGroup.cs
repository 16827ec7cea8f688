using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 一波僵尸的数据结构；
/// </summary>
public class ZombieWaveStru
{
    /// <summary>
    /// waitTime and showParticle apply to the wave as a whole.
    /// </summary>
    public List<ZombieItemStru> zombieDataList;
    public float waitTime;
    public bool showParticle;
    public Vector3 particlePosition;
}

/// <summary>
/// 僵尸的数据结构；
/// </summary>
public class ZombieItemStru
{
    public string itemId;
    public string prefabName;
    public Vector3 position;
    public PositionType positionType;
    public Quaternion rotation;
    public Vector3 scale;
    public string otherInfo;
}
