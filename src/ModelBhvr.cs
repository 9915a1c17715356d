/*
 * Raises the onTap event whenever its private OnTap method is invoked.
 */
using AlvoMex.UnityEventExtensions;
using UnityEngine;

public class ModelBhvr : MonoBehaviour {
    public SimpleEvent onTap;

    private void OnTap()
    {
        onTap.Invoke();
    }

}
