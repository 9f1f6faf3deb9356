/*
 * Destroys its own object once it has no children left, checked every frame.
 */
using UnityEngine;

public class SparkCtrl : MonoBehaviour {
    private void Update()
    {
        if (transform.childCount == 0){
            Destroy(gameObject);
        }
    
    }
}
