/*
 * Pools capsule objects and relays their opening. Init fills the pool, and SendCapsule takes a
 * capsule, activates it and listens for its opening; a capsule goes back to the pool when it opens
 * or reports that it hid. poolCapsules holds the inactive capsules and activeCapsules the shown
 * ones, and a capsule sits in one list at a time. The pool grows when it is empty, so
 * numberOfCapsules is only the starting size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CapsuleController : MonoBehaviour
{
    public event Action<Capsule> CapsuleOpenedEvent;

    [SerializeField] private Transform capsulesParent;
    [SerializeField] private GameObject capsulePrefab;
    [SerializeField] private int numberOfCapsules = 16;

    private readonly List<Capsule> poolCapsules = new List<Capsule>();
    private readonly List<Capsule> activeCapsules = new List<Capsule>();

    public void Init()
    {
        for (var i = 0; i < numberOfCapsules; i++)
        {
            CreateCapsule();
        }
    }

    public void SendCapsule(int index, Vector3 position, bool withAnimation)
    {
        var capsule = GetCapsule();
        // The handler is subscribed on each send and removed in KillCapsule, so a reused capsule
        // never carries two subscriptions.
        capsule.CapsuleOpenedEvent += CapsuleOpenedHandler;
        capsule.Show(index, position, withAnimation);
    }

    public void HideCapsules(float timeHiding)
    {
        // This iterates a copy because a hid event raised during the loop calls KillCapsule, which
        // removes from activeCapsules, and changing a List while enumerating it throws.
        var activeCapsulesArray = activeCapsules.ToArray();

        foreach (var capsule in activeCapsulesArray)
        {
            capsule.HideCapsule(timeHiding);
        }
    }

    private void CreateCapsule()
    {
        var capsule = Instantiate(capsulePrefab, capsulesParent).GetComponent<Capsule>();
        capsule.Init();

        capsule.gameObject.SetActive(false);
        capsule.CapsuleHidEvent += KillCapsule;

        poolCapsules.Add(capsule);
    }

    private Capsule GetCapsule()
    {
        if (poolCapsules.Count == 0)
        {
            CreateCapsule();
        }

        // Taking from the end avoids shifting the rest of the list.
        var capsule = poolCapsules[poolCapsules.Count - 1];
        poolCapsules.RemoveAt(poolCapsules.Count - 1);

        capsule.gameObject.SetActive(true);
        activeCapsules.Add(capsule);

        return capsule;
    }

    private void CapsuleOpenedHandler(Capsule capsule)
    {
        CapsuleOpenedEvent?.Invoke(capsule);

        KillCapsule(capsule);
    }

    private void KillCapsule(Capsule capsule)
    {
        capsule.CapsuleOpenedEvent -= CapsuleOpenedHandler;

        // Both the opened path and the hid path end here. A failed Remove stops a capsule that is
        // already back from entering the pool twice.
        if (!activeCapsules.Remove(capsule))
        {
            return;
        }

        capsule.gameObject.SetActive(false);
        poolCapsules.Add(capsule);
    }
}
