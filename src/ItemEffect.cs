/*
 * Plays particle effects from the item effects pool, either in place or moving between two local
 * positions, and despawns each one after a timed delay. The static Instance is set only in Start,
 * so calls through it need that object to have started. Init only fetches the pool.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using PathologicalGames;

public class ItemEffect : MonoBehaviour
{
    public static ItemEffect Instance = null;

    private SpawnPool pool;

    public void Init()
    {
        pool = PoolManager.Pools["ItemEffectsPool"];
    }

    void Start()
    {
        Instance = this;

        pool = PoolManager.Pools["ItemEffectsPool"];
    }

    /// <summary>
    /// 播放效果
    /// </summary>
    /// <param name="pos">位置</param>
    /// <param name="prefabName">路径</param>
    public void PlayItemEffect(Vector3 pos, string prefabName, float delay = 0)
    {
        // If the pool returns nothing, the call is dropped silently and no coroutine is started.
        var parti = pool.Spawn(prefabName);

        if (parti == null)
        {
            return;
        }

        parti.position = pos;

        StartCoroutine(DelayRecycle(parti, delay));
    }

    /// <summary>
    /// Waits delay seconds, plays the particles, then waits delay plus 6 more. An effect with a
    /// delay of 1 therefore plays at 1s and is despawned at 8s.
    /// </summary>
    IEnumerator DelayRecycle(Transform parti, float delay)
    {
        yield return new WaitForSeconds(delay);
        // Prefabs without a ParticleSystem are still placed and despawned, but never played.
        if (parti.GetComponent<ParticleSystem>() != null)
        {
            parti.GetComponent<ParticleSystem>().Play(true);
        }

        yield return new WaitForSeconds(delay + 6);

        pool.Despawn(parti);
    }

    /// <summary>
    /// 播放移动效果
    /// </summary>
    /// <param name="prefabName"></param>
    public void PlayeMoveEffect(Vector3 fromPos, Vector3 toPos, string prefabName, float time = 0.8f, Transform parent = null)
    {
        var parti = pool.Spawn(prefabName);

        if (parti == null)
        {
            return;
        }

        // With a null parent, the effect sits at the scene root, so localPosition acts as a world
        // position.
        parti.parent = parent;
        parti.localPosition = fromPos;

        parti.GetComponent<ParticleSystem>().Play(true);

        parti.DOLocalMove(toPos, time);

        // Despawn is timed to the tween length, so the effect is removed as it arrives at toPos.
        StartCoroutine(DelayRecycleMoveEffect(parti, time));
    }

    /// <summary>
    /// 延时回收
    /// </summary>
    /// <param name="particleTran"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator DelayRecycleMoveEffect(Transform particleTran, float time)
    {
        yield return new WaitForSeconds(time);

        pool.Despawn(particleTran);
    }
}
