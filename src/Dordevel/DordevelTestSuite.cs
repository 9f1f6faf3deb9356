/*
 * Provides one shared instance of this component through a static property, creating it on demand
 * and keeping it across scene loads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dordevel
{
    public class DordevelTestSuite : MonoBehaviour
    {
        private static DordevelTestSuite _instance;

        public static DordevelTestSuite Instance
        {
            get
            {
                // Lookup order is the cached field, then any instance already in a loaded scene,
                // then a new nameless GameObject marked DontDestroyOnLoad. Unity's overloaded ==
                // treats a destroyed component as null, so a destroyed instance is looked up or
                // recreated on the next read.
                if (DordevelTestSuite._instance == null)
                {
                    DordevelTestSuite._instance = UnityEngine.Object.FindObjectOfType<DordevelTestSuite>();
                    if (DordevelTestSuite._instance == null)
                    {
                        GameObject gameObject = new GameObject();
                        UnityEngine.Object.DontDestroyOnLoad(gameObject);
                        DordevelTestSuite._instance = gameObject.AddComponent<DordevelTestSuite>();
                    }
                }
                return DordevelTestSuite._instance;
            }
        }

        public void AddButton(string title, Action callback)
        {
        }
    }
}
