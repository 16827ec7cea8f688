/*
 * Keeps Inspector-set prefab arrays for roads, zombies, props and environment pieces, plus one
 * particle prefab, and hands out new copies of them. Each name lookup scans its array in order,
 * copies the first prefab whose name matches exactly and returns null when none matches.
 * ExecuteInEditMode makes the component run in the editor as well as in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PrefabsCollection : MonoBehaviour {
    public bool refreshRoadPrefab = false;
    public bool refreshZombiePrefab = false;
    public bool refreshPropPrefab = false;
    public bool refreshEnvironmentPrefab = false;
    public Transform[] zombiePrefabArr;
    public Transform[] propPrefabArr;
    public Transform[] roadPrefabArr;
    public Transform[] environmentPrefabArr;
    public Transform particlePrefab;
    public Transform getParticleTran()
    {
        // Every call creates a new object in the scene rather than reusing one.
        return Instantiate(particlePrefab);
    }
    public Transform getZombieTranByName(string name)
    {
        for (int i = 0; i < zombiePrefabArr.Length; i++)
        {
            // An exact, case-sensitive match against the prefab asset's name; a later duplicate
            // name is never reached.
            if (zombiePrefabArr[i].name == name)
            {
                return Instantiate(zombiePrefabArr[i]);
            }
        }
        // No prefab of that name: callers get null and must check for it.
        return null;
    }
    public Transform getPropTranByName(string name)
    {
        for (int i = 0; i < propPrefabArr.Length; i++)
        {
            if (propPrefabArr[i].name == name)
            {
                return Instantiate(propPrefabArr[i]);
            }
        }
        return null;
    }
    public Transform getRoadTranByName(string name)
    {
        for (int i = 0; i < roadPrefabArr.Length; i++)
        {
            if (roadPrefabArr[i].name == name)
            {
                return Instantiate(roadPrefabArr[i]);
            }
        }
        return null;
    }
    public Transform getEnvironmentTranByName(string name)
    {
        for (int i = 0; i < environmentPrefabArr.Length; i++)
        {
            if (environmentPrefabArr[i].name == name)
            {
                return Instantiate(environmentPrefabArr[i]);
            }
        }
        return null;
    }
}
