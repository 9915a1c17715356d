/*
 * Moves the object to the root, as DontDestroyOnLoad needs, and keeps it across scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
    void Start()
    {
        transform.SetParent(null);
        DontDestroyOnLoad(this);
    }
}
