// Stand-in for Unity's standard image effect BlurOptimized (UnityStandardAssets.ImageEffects), plain: a
// component holding the settings the game sets (enabled, downsample, blurSize); it draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public int downsample;
        public float blurSize;
    }
}
