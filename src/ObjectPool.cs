/*
 * Keeps inactive GameObjects in queues keyed by GameObject name. GetObject reuses a queued object
 * or instantiates one, PutObject deactivates and queues an object or destroys it when the queue is
 * full, and Preload fills a queue in advance. Clones are renamed to the prefab's name, because the
 * name is the key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool instance;

    private Dictionary<string, Queue<GameObject>> pool;

    private int maxCount = int.MaxValue;

    /// <summary>
    /// 池中GameObject的数量
    /// </summary>
    public int MaxCount
    {
        get
        {
            return maxCount;
        }
        set
        {
            // A negative value clamps to 0, which makes PutObject destroy every returned object.
            maxCount = Mathf.Clamp(value, 0, int.MaxValue);
        }
    }

    private void Awake()
    {
        instance = this;
        pool = new Dictionary<string, Queue<GameObject>>();
    }

    /// <summary>
    /// 从池中取对象
    /// </summary>
    public GameObject GetObject(GameObject go, Vector3 position, Quaternion rotation,Transform parent)
    {
        if (!pool.ContainsKey(go.name))
        {
            pool.Add(go.name, new Queue<GameObject>());
        }
        if (pool[go.name].Count == 0)
        {
            // Only new instances get the parent; reused objects keep their current parent and have
            // just position and rotation reset.
            var obj = Instantiate(go, position, rotation,parent);
            obj.name = go.name;
            return obj;
        }
        var temp = pool[go.name].Dequeue();
        temp.SetActive(true);
        temp.transform.position = position;
        temp.transform.rotation = rotation;
        return temp;
    }
    /// <summary>
    /// 放入池中
    /// </summary>
    public void PutObject(GameObject go,float t)
    {
        // Needs a queue under go.name, created by GetObject or Preload, or the dictionary indexer
        // throws KeyNotFoundException; the delay t applies only to the destroy path.
        if (pool[go.name].Count >= MaxCount)
        {
            Destroy(go,t);
            return;
        }
        go.SetActive(false);
        pool[go.name].Enqueue(go);
    }
    /// <summary>
    /// 预加载
    /// </summary>
    public void Preload(GameObject go,int number,Transform parent)
    {
        if (!pool.ContainsKey(go.name))
        {
            pool.Add(go.name, new Queue<GameObject>());
        }
        for (int i = 0; i < number; i++)
        {
            var temp = Instantiate(go, parent);
            temp.name = go.name;
            temp.SetActive(false);
            pool[go.name].Enqueue(temp);
        }
    }
}
