using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：失活的对象按名字分池保存，取出时激活复用，池里没有就实例化一个新的。
/// </summary>
public class PoolMgr : MonoBehaviour
{
    public static PoolMgr Instance;

    private Dictionary<string, List<GameObject>> poolDic = new Dictionary<string, List<GameObject>>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Takes an inactive object pooled under the prefab's name, or instantiates a new one named after
    /// the prefab, so Pushobj can file it back under the same name.
    /// </summary>
    public GameObject GetObj(GameObject prefab)
    {
        GameObject obj = null;
        if (poolDic.ContainsKey(prefab.name))
        {
            // Destroyed objects and objects re-activated elsewhere are dropped from the pool.
            poolDic[prefab.name].RemoveAll(_go => _go == null || _go.activeSelf);
            if (poolDic[prefab.name].Count > 0)
            {
                obj = poolDic[prefab.name][0];
                poolDic[prefab.name].RemoveAt(0);
            }
        }
        if (obj == null)
        {
            obj = Instantiate(prefab);
            obj.name = prefab.name;
        }
        obj.SetActive(true);
        return obj;
    }

    /// <summary>
    /// Deactivates the object and keeps it for reuse; pushing the same object twice keeps one entry.
    /// </summary>
    public void Pushobj(GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        if (!poolDic.ContainsKey(obj.name))
        {
            poolDic.Add(obj.name, new List<GameObject>());
        }
        if (!poolDic[obj.name].Contains(obj))
        {
            poolDic[obj.name].Add(obj);
        }
        obj.SetActive(false);
    }

    public IEnumerator PushobjIE(GameObject obj)
    {
        Pushobj(obj);
        yield break;
    }
}
