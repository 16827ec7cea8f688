/*
 * Melee hit zone in front of the player. Trigger enter and exit keep two lists, zombies and
 * obstacles, each found through the collider's parent and each added once. AttackZombie scales the
 * damage by GameData.weaponDamageAddition, prunes inactive entries, hits every remaining target
 * and reports to HitControl once per swing that hit anything. ChangeFace mirrors the object's
 * local x and the BoxCollider's center x to the facing side.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主角前方的近战判定区（本物体上的 BoxCollider 触发器）：记录进入的僵尸（tag ZombieBeAttack，父物体上的 ZombieObs）
/// 和陷阱（tag Item，父物体上的 ObstacleBase），普通攻击时一起打中。
/// </summary>
public class MonsterCheck : MonoBehaviour
{
    private List<ZombieObs> zombieList = new List<ZombieObs>();
    private List<ObstacleBase> obstacleList = new List<ObstacleBase>();

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("ZombieBeAttack"))
        {
            ZombieObs zombie = col.transform.parent.GetComponent<ZombieObs>();
            // Contains keeps each zombie in the list once even if several of its colliders enter,
            // so one swing hits it once.
            if (!zombieList.Contains(zombie))
            {
                zombieList.Add(zombie);
            }
        }
        else if (col.CompareTag("Item"))
        {
            ObstacleBase obstacle = col.transform.parent.GetComponent<ObstacleBase>();
            if (obstacle != null && !obstacleList.Contains(obstacle))
            {
                obstacleList.Add(obstacle);
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("ZombieBeAttack"))
        {
            zombieList.Remove(col.transform.parent.GetComponent<ZombieObs>());
        }
        else if (col.CompareTag("Item"))
        {
            obstacleList.Remove(col.transform.parent.GetComponent<ObstacleBase>());
        }
    }

    /// <summary>
    /// 转身时把判定区镜像到新的朝向一侧。
    /// </summary>
    public void ChangeFace(FaceDirection newFace)
    {
        float sign = newFace == FaceDirection.Left ? -1f : 1f;
        Vector3 pos = transform.localPosition;
        // Abs then sign keeps the offset's size and only picks the side: x = 0.8 facing Left gives
        // -0.8, and facing Right gives 0.8 no matter how often it is called.
        pos.x = Mathf.Abs(pos.x) * sign;
        transform.localPosition = pos;
        BoxCollider box = GetComponent<BoxCollider>();
        Vector3 center = box.center;
        center.x = Mathf.Abs(center.x) * sign;
        box.center = center;
    }

    /// <summary>
    /// 打中判定区内所有还活着的僵尸和陷阱；返回是否打中了东西（打中则连击数加一）。
    /// </summary>
    public bool AttackZombie(float damage, bool isCrit, BeAttackType type)
    {
        damage *= GameData.Instance.weaponDamageAddition;
        // 回收或销毁的物体不会发出 OnTriggerExit，先清掉
        zombieList.RemoveAll(z => !z.gameObject.activeInHierarchy || !z.isActive);
        obstacleList.RemoveAll(o => !o.gameObject.activeInHierarchy || !o.isActive);

        bool hasHit = false;
        Vector3 hitPos = PlayerController.Instance.transform.position;
        // Loops over copies, so a trigger exit caused by BeAttack cannot change the list being
        // iterated.
        ZombieObs[] zombies = zombieList.ToArray();
        for (int i = 0; i < zombies.Length; i++)
        {
            if (zombies[i].BeAttack(damage, hitPos, isCrit, type == BeAttackType.HardAttack, type))
            {
                hasHit = true;
            }
        }
        ObstacleBase[] obstacles = obstacleList.ToArray();
        for (int i = 0; i < obstacles.Length; i++)
        {
            if (obstacles[i].BeAttack(damage))
            {
                hasHit = true;
            }
        }
        // One AddHit per swing however many targets were hit, so hitting three zombies adds one to
        // the combo.
        if (hasHit)
        {
            HitControl.Instance.AddHit();
        }
        return hasHit;
    }
}
