/*
 * Spawns pooled particle effects at a position, plays them, and returns them to the pool after a
 * delay or on request. Init must run after the pool named ParticlePool is registered and before
 * PlayParticle, because particlePool stays null until then.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

using UnityEngine;
using UnityEngine.UI;

public class SceneParticleController : MonoBehaviour
{
    public static SceneParticleController Instance;

    private SpawnPool particlePool;
    Transform particleTrans;


    private void Awake ()
    {
        Instance = this;        
    }
    public void Init ()
    {
        particlePool = PoolManager.Pools["ParticlePool"];
    }

    public Transform PlayParticle (string name, Vector3 pos, float recycleTime, Transform parent = null)
    {        
        // particleTrans is shared between calls, but the delayed recycle receives the Transform as
        // its own argument, so a later call does not change which effect an earlier coroutine
        // despawns.
        particleTrans = particlePool.Spawn (name);                        
        if (null == particleTrans) {
            return null;
        }
        if (null != parent) {
            particleTrans.SetParent (parent);
        }
        particleTrans.position = pos;
        particleTrans.localScale = Vector3.one;
        particleTrans.GetComponent<ParticleSystem>().Play();
        // A negative recycleTime leaves the effect alive, and the caller must then pass it to
        // Recycle(Transform).
        if (recycleTime >= 0) {
            StartCoroutine (Recycle (particleTrans, recycleTime));
        }
        return particleTrans;
    }

    IEnumerator Recycle (Transform trans, float time)
    {
        yield return new WaitForSeconds(time);
        Recycle (trans);
    }

    public void Recycle (Transform trans)
    {
        // Reparenting to this controller first undoes any parent set in PlayParticle before the
        // Transform goes back to the pool.
        trans.SetParent (transform);
        particlePool.Despawn(trans);
    }
}
