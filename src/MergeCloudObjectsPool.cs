/*
 * Keeps a reusable set of merge-cloud effect objects. Init stores the instance in a static field
 * and prebuilds three inactive clouds. GetMergeCloud hands out the most recently pooled cloud,
 * creating one first if none are left, and activates it. Each cloud reports when its showing ends;
 * the handler then deactivates it and puts it back in the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class MergeCloudObjectsPool : MonoBehaviour
{
    private static MergeCloudObjectsPool current;

    [SerializeField] private Transform mergeCloudObjectsParent;
    [SerializeField] private GameObject mergeCloudObjectPrefab;

    private readonly List<MergeCloudObjectScript> poolMergeCloudObjects = new List<MergeCloudObjectScript>();

    private readonly List<MergeCloudObjectScript> activeMergeCloudObjects = new List<MergeCloudObjectScript>();

    public void Init()
    {
        // GetMergeCloud reads this static field, so Init must run before any call to it.
        current = this;

        for (int i = 0; i < 3; i++)
        {
            CreateMergeCloudObject();
        }
    }

    public static MergeCloudObjectScript GetMergeCloud()
    {
        return current.GetMergeCloudObject();
    }

    private void CreateMergeCloudObject()
    {
        MergeCloudObjectScript mergeCloud = Instantiate(mergeCloudObjectPrefab, mergeCloudObjectsParent)
            .GetComponent<MergeCloudObjectScript>();

        mergeCloud.Init();

        // This callback is the only path back into the pool; a cloud that never reports stays
        // active and out of the pool.
        mergeCloud.CloudShowedAction = MergeCloudObjectShowedHandler;

        mergeCloud.gameObject.SetActive(false);

        poolMergeCloudObjects.Add(mergeCloud);
    }

    private MergeCloudObjectScript GetMergeCloudObject()
    {
        if (poolMergeCloudObjects.Count == 0)
        {
            CreateMergeCloudObject();
        }

        // Taking from the end of the list means removal needs no shifting, and reuse is last-in,
        // first-out.
        MergeCloudObjectScript mergeCloud = poolMergeCloudObjects[poolMergeCloudObjects.Count - 1];

        poolMergeCloudObjects.RemoveAt(poolMergeCloudObjects.Count - 1);

        mergeCloud.gameObject.SetActive(true);

        activeMergeCloudObjects.Add(mergeCloud);

        return mergeCloud;
    }

    private void MergeCloudObjectShowedHandler(MergeCloudObjectScript mergeCloud)
    {
        mergeCloud.gameObject.SetActive(false);
        activeMergeCloudObjects.Remove(mergeCloud);
        poolMergeCloudObjects.Add(mergeCloud);
    }
}
