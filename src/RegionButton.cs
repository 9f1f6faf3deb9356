/*
 * Empty component with no behaviour of its own.
 */
using UnityEngine;

public class RegionButton : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
