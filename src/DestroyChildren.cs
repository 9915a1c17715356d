/*
 * Removes every child of this transform, deactivating each first because Destroy takes effect only
 * later in the frame.
 */
using UnityEngine;

public class DestroyChildren : MonoBehaviour {
    public void Execute()
    {
        int count = transform.childCount;
        while((count--) > 0){
            GameObject child = transform.GetChild(count).gameObject;
            child.SetActive(false);
            Destroy(child);
        }
    }
}
