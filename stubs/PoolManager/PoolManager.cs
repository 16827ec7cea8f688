// Stand-in for PathologicalGames' PoolManager: named pools of prefab instances that are spawned, despawned and reused.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        // Host side (the scene's pool setup): makes the pool when absent and registers the prefab under its name.
        public static void RegisterPrefab(string poolName, GameObject prefab)
        {
            SpawnPool pool;
            if (!Pools.pools.TryGetValue(poolName, out pool)) Pools.pools[poolName] = pool = new SpawnPool(poolName);
            pool.prefabs[prefab.name] = prefab;
        }
    }

    public class SpawnPoolsDict
    {
        internal readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string key] { get { return pools[key]; } }
    }

    public class SpawnPool
    {
        public readonly string poolName;
        internal readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        readonly Dictionary<Transform, string> spawned = new Dictionary<Transform, string>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();

        Transform group;

        internal SpawnPool(string poolName) { this.poolName = poolName; }

        // An active instance: one despawned earlier, else a new clone "<prefab>(Clone)" at the root.
        public Transform Spawn(string prefabName)
        {
            GameObject prefab;
            if (prefabName == null || !prefabs.TryGetValue(prefabName, out prefab))
            {
                Debug.LogError("SpawnPool " + poolName + ": prefab '" + prefabName + "' is not in the pool");
                return null;
            }
            Forget();
            List<Transform> free = Free(prefabName);
            Transform inst;
            if (free.Count > 0)
            {
                inst = free[free.Count - 1];
                free.RemoveAt(free.Count - 1);
                inst.SetParent(null);
            }
            else
            {
                inst = ((GameObject)UnityEngine.Object.Instantiate(prefab)).transform;
                inst.name = prefab.name + "(Clone)";
            }
            spawned[inst] = prefabName;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            string prefabName;
            if (instance == null || !spawned.TryGetValue(instance, out prefabName))
            {
                Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " is not a spawned instance of this pool");
                return;
            }
            spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            // Like PoolManager, a despawned instance waits under the pool's own group object (kept across scene loads).
            if (group == null)
            {
                group = new GameObject(poolName).transform;
                UnityEngine.Object.DontDestroyOnLoad(group.gameObject);
            }
            instance.SetParent(group);
            Free(prefabName).Add(instance);
        }

        List<Transform> Free(string prefabName)
        {
            List<Transform> list;
            if (!despawned.TryGetValue(prefabName, out list)) despawned[prefabName] = list = new List<Transform>();
            return list;
        }

        // Destroyed instances are forgotten.
        void Forget()
        {
            foreach (List<Transform> list in despawned.Values) list.RemoveAll(t => t == null);
            foreach (Transform t in new List<Transform>(spawned.Keys)) if (t == null) spawned.Remove(t);
        }
    }
}
