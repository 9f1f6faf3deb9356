/*
 * Pools small rocket objects. Init prebuilds twenty inactive rockets and only then publishes the
 * static instance. GetRocket takes the last pooled rocket, growing the pool by one when it is
 * empty, then activates the rocket and gives it a random uniform scale. Each rocket's kill
 * callback deactivates it and returns it to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class SmallRocketObjectsPool : MonoBehaviour
{
    private static SmallRocketObjectsPool instance;
    
    [SerializeField] private Transform rocketParent;
    [SerializeField] private GameObject rocketPrefab;

    private readonly List<SmallRocket> poolRockets = new List<SmallRocket>();
    
    private readonly List<SmallRocket> activeRockets = new List<SmallRocket>();

    public void Init()
    {
        for (int i = 0; i < 20; i++)
        {
            CreateRocket();
        }

        // GetRocket reads this field, so it works only after Init has finished.
        instance = this;
    }


    private void CreateRocket()
    {
        SmallRocket rocket = Instantiate(rocketPrefab, rocketParent).GetComponent<SmallRocket>();
        rocket.Init();
        rocket.gameObject.SetActive(false);

        rocket.KillMeAction = KillRocket;
        
        poolRockets.Add(rocket);
        
    }

    public static SmallRocket GetRocket()
    {
        if (instance.poolRockets.Count == 0)
        {
            instance.CreateRocket();
        }

        SmallRocket rocket = instance.poolRockets[instance.poolRockets.Count - 1];
        
        instance.poolRockets.RemoveAt(instance.poolRockets.Count - 1);
        
        rocket.gameObject.SetActive(true);
        
        instance.activeRockets.Add(rocket);

        // The scale is reset on every take to a value between 1 and 1.5, so a reused rocket never
        // keeps its old size.
        rocket.transform.localScale = Vector3.one * Random.Range(1f, 1.5f);
        
        return rocket;
    }

    private void KillRocket(SmallRocket rocket)
    {
        rocket.gameObject.SetActive(false);
        
        activeRockets.Remove(rocket);
        
        poolRockets.Add(rocket);
    }
}
