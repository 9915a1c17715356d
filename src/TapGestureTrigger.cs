/*
 * Subscribes to the required TouchScript TapGesture on Start and raises OnTap once for each Tapped
 * event.
 */
using AlvoMex.UnityEventExtensions;
using System;
using TouchScript.Gestures;
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(TapGesture))]
public class TapGestureTrigger : MonoBehaviour
{
    TapGesture tapGesture;

    public SimpleEvent OnTap;
    
    // Use this for initialization
    void Start () {
        tapGesture = GetComponent<TapGesture>();
        tapGesture.Tapped += OnTapHandler;
	}

    private void OnTapHandler(object sender, EventArgs e)
    {
        OnTap.Invoke();
    }
}
