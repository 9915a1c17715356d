/*
 * Fires OnTrigger once, Delay seconds after Start, through Invoke by method name, so Run must keep
 * its name.
 */
using AlvoMex.UnityEventExtensions;
using UnityEngine;

public class DelayTrigger : MonoBehaviour
{
    public SimpleEvent OnTrigger;
    public float Delay = 2;
    void Start()
    {
        Invoke("Run", Delay);
    }
    void Run()
    {
        if (OnTrigger != null)
            OnTrigger.Invoke();
    }

	// Update is called once per frame
	void Update ()
    {
	}
}
