/*
 * Lazily creates a single StoreLogic on first access, and creating it starts store initialization.
 */
using UnityEngine;

public static class StoreController
{
    private static IStoreLogic instance;

    public static IStoreLogic Instance
    {
        get
        {
            return instance ?? (instance = new StoreLogic());
        }
    }
}
