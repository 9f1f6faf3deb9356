/*
 * Pools coin and diamond pickup objects in two independent sets built the same way. Init stores
 * the instance statically and prebuilds ten coins and three diamonds, all inactive under one
 * parent. Each static getter takes the last pooled object, creating one first when the pool is
 * empty, then activates it and tracks it as active. Each object's showed callback deactivates it
 * and returns it to its pool. Init must run before either static getter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class MoneyObjectsPool : MonoBehaviour
{
    private static MoneyObjectsPool current;

    [SerializeField] private Transform moneyParent;
    [SerializeField] private GameObject coinPrefab;
    [SerializeField] private GameObject diamondPrefab;

    private readonly List<CoinObjectScript> poolCoinObjects = new List<CoinObjectScript>();

    private readonly List<CoinObjectScript> activeCoinObjects = new List<CoinObjectScript>();

    private readonly List<DiamondObjectScript> poolDiamondObjects = new List<DiamondObjectScript>();

    private readonly List<DiamondObjectScript> activeDiamondObjects = new List<DiamondObjectScript>();

    public void Init()
    {
        // Both static getters read this field, so a later Init on another pool would send every
        // call to that pool instead.
        current = this;

        for (int i = 0; i < 10; i++)
        {
            CreateCoin();
        }

        for (int i = 0; i < 3; i++)
        {
            CreateDiamond();
        }
    }

    public static CoinObjectScript GetCoinObject()
    {
        return current.GetCoin();
    }
    
    public static DiamondObjectScript GetDiamondObject()
    {
        return current.GetDiamond();
    }

    private void CreateCoin()
    {
        CoinObjectScript coin = Instantiate(coinPrefab, moneyParent).GetComponent<CoinObjectScript>();
        coin.Init();
        
        // The handler is bound at creation, so every coin returns itself when shown, whether
        // prebuilt or created on demand.
        coin.CoinShowedAction = CoinShowedHandler;
        
        coin.gameObject.SetActive(false);
        
        poolCoinObjects.Add(coin);
    }
    
    private CoinObjectScript GetCoin()
    {
        // An empty pool grows by one. The total number of coins created is ten or the peak number
        // active at once, whichever is larger; nothing here destroys them.
        if (poolCoinObjects.Count == 0)
        {
            CreateCoin();
        }
        
        CoinObjectScript coin = poolCoinObjects[poolCoinObjects.Count - 1];
        
        poolCoinObjects.RemoveAt(poolCoinObjects.Count - 1);
        
        coin.gameObject.SetActive(true);
        
        activeCoinObjects.Add(coin);
        
        return coin;
    }

    private void CoinShowedHandler(CoinObjectScript coin)
    {
        // Deactivating before re-adding keeps every pooled object inactive.
        coin.gameObject.SetActive(false);
        
        activeCoinObjects.Remove(coin);
        
        poolCoinObjects.Add(coin);
    }
    
    private void CreateDiamond()
    {
        DiamondObjectScript diamond = Instantiate(diamondPrefab, moneyParent).GetComponent<DiamondObjectScript>();
        diamond.Init();
        
        diamond.DiamondShowedAction = DiamondShowedHandler;
        
        diamond.gameObject.SetActive(false);
        
        poolDiamondObjects.Add(diamond);
    }
    
    private DiamondObjectScript GetDiamond()
    {
        if (poolDiamondObjects.Count == 0)
        {
            CreateDiamond();
        }
        
        // This uses the same last-in, first-out take as the coins.
        DiamondObjectScript diamond = poolDiamondObjects[poolDiamondObjects.Count - 1];
        
        poolDiamondObjects.RemoveAt(poolDiamondObjects.Count - 1);
        
        diamond.gameObject.SetActive(true);
        
        activeDiamondObjects.Add(diamond);
        
        return diamond;
    }

    private void DiamondShowedHandler(DiamondObjectScript diamond)
    {
        diamond.gameObject.SetActive(false);
        
        activeDiamondObjects.Remove(diamond);
        
        poolDiamondObjects.Add(diamond);
    }
}
