/*
 * Gives static access to one BlurOptimized effect: Init stores the instance, and SetBlur derives
 * the on/off state, downsample and blur size from one amount, failing with a null reference if
 * Init has not run.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class BlurManager : MonoBehaviour
{
    private static BlurManager current;
    
    [SerializeField] 
    private BlurOptimized blurOptimized;
    
    public void Init()
    {
        current = this;
    }
    
    public static void SetBlur(float amount)
    {
        float absValue = Mathf.Abs(amount);
        
        current.blurOptimized.enabled = absValue > 0;
        // For example, amount 1.5 gives downsample 3 and blur size 7.5; any nonzero amount enables
        // the effect.
        current.blurOptimized.downsample = (int)(amount * 2);
        current.blurOptimized.blurSize = amount * 5;
    }
}
