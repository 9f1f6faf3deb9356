/*
 * Returns the shared DordevelPlugin as IDordevel. It uses the cached one, else one found in the
 * scene, else creates a GameObject named "DordevelPlugin" that carries a DordevelAds component as
 * well.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Dordevel
{
    public class DordevelLocator
    {
        private static DordevelPlugin _instance;


        public static IDordevel getPlugin()
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<DordevelPlugin>();
            }

            if (_instance == null)
            {
                var go = new GameObject("DordevelPlugin");
                go.AddComponent<DordevelAds>();
                _instance = go.AddComponent<DordevelPlugin>();
            }

            return _instance;
        }
    }
}
