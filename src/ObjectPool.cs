/*
 * Reuses GameObjects instead of instantiating and destroying them, keeping idle instances in
 * per-name stacks under the Data transform. Each static call looks the pool up by the ObjectPool
 * tag; with no tagged pool, Pull instantiates and Push destroys. Awake pre-fills the stacks from
 * ReserveData.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PoolReserve
{
    public GameObject Prefab;
    public int Count;
}

public class ObjectPool : MonoBehaviour
{
    /// <summary>
    /// Key is Prefab name.
    /// </summary>
    private readonly Dictionary<string, List<GameObject>> Pool = new Dictionary<string, List<GameObject>>();

    public List<PoolReserve> ReserveData;
    public Transform Data;

    /// <summary>
    /// Searches for the tagged object on every access, so a caller that reads it twice does two
    /// lookups.
    /// </summary>
    private static ObjectPool Instance
    {
        get
        {
            var holder = GameObject.FindGameObjectWithTag("ObjectPool");
            if (!holder)
                return null;

            return holder.GetComponent<ObjectPool>();
        }
    }

    private void Awake()
    {
        foreach (var pr in ReserveData)
        {
            Reserve(pr.Prefab, pr.Count);
        }
    }

    /// <summary>
    /// Pops the most recently pooled instance, which keeps the parent and active state it had when
    /// pushed. A fresh instance is named after the prefab, so Put later files it under the same
    /// key.
    /// </summary>
    private GameObject Get(GameObject prefab)
    {
        if (!Pool.ContainsKey(prefab.name))
            Pool.Add(prefab.name, new List<GameObject>());

        if (Pool[prefab.name].Count == 0)
        {
            var obj = Instantiate(prefab);
            obj.name = prefab.name;
            return obj;
        }

        var ret = Pool[prefab.name][Pool[prefab.name].Count - 1];
        Pool[prefab.name].RemoveAt(Pool[prefab.name].Count - 1);

        return ret;
    }

    /// <summary>
    /// Push the object instead of Destroy.
    /// </summary>
    /// <param name="obj"></param>
    private void Put(GameObject obj)
    {
        // Objects are pooled by their current name, so a renamed object lands in a different
        // stack, and prefabs that share a name share one stack.
        if (!Pool.ContainsKey(obj.name))
            Pool.Add(obj.name, new List<GameObject>());

        obj.transform.SetParent(Data, false);

        Pool[obj.name].Add(obj);
    }

    /// <summary>
    /// Clear all child of t with caching.
    /// </summary>
    /// <param name="t"></param>
    public static void ClearChild(Transform t)
    {
        // The children are copied first because reparenting them during iteration would change the
        // child list being walked.
        var list = new List<GameObject>();
        foreach (Transform tt in t)
        {
            list.Add(tt.gameObject);
        }
        foreach (var o in list)
        {
            Push(o);
        }
    }

    // Add reserved objects to pool.
    public static void Reserve(GameObject prefab, int count)
    {
        // Nothing is reserved when there is no tagged pool.
        var instance = Instance;
        if (!instance)
            return;

        for (int i = 0; i < count; ++i)
        {
            var obj = Instantiate(prefab);
            obj.transform.SetParent(instance.Data, false);
            obj.name = prefab.name;

            instance.Put(obj);
        }
    }

    /// <summary>
    /// Pull the object instead of Instantiate.
    /// </summary>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public static GameObject Pull(GameObject prefab)
    {
        if (!Instance)
        {
            var obj = Instantiate(prefab);
            obj.name = prefab.name;
            return obj;
        }

        return Instance.Get(prefab);
    }

    public static void Push(GameObject obj)
    {
        if (!Instance)
        {
            Destroy(obj);
            return;
        }

        Instance.Put(obj);
    }
}

/* How to use ObjectPool

Instead of

    Instantiate(objectPrefab);
    ...
    Destroy(this.gameObject);

Write

    ObjectPool.Pull(objectPrefab);
    ...
    ObjectPool.Push(this.gameObject);

*/
