using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of copies of one prefab: Get hands out a copy that is not in use (making a new one when all are), Reset puts them all away.
/// </summary>
public class GOStack<T> where T : Component
{
    private readonly List<T> items = new List<T>();

    private GameObject prefab;
    private Transform parent;

    public void Init(GameObject prefab, Transform parent, int count)
    {
        this.prefab = prefab;
        this.parent = parent;

        for (int i = 0; i < count; i++)
        {
            Create();
        }
    }

    public T Get()
    {
        var item = items.Find(x => !x.gameObject.activeSelf);

        if (item == null)
        {
            item = Create();
        }

        item.gameObject.SetActive(true);

        return item;
    }

    public void Reset()
    {
        foreach (var item in items)
        {
            item.gameObject.SetActive(false);
        }
    }

    private T Create()
    {
        var item = Object.Instantiate(prefab, parent).GetComponent<T>();
        item.gameObject.SetActive(false);
        items.Add(item);

        return item;
    }
}
