/*
 * Execute clones the source object, which defaults to this object at Start, under target, then
 * applies the Configuration flags to the copy.
 */
using UnityEngine;
using System;

public class CloneBhvr : MonoBehaviour {

    public Transform source;
    public Transform target;
    public Configuration Options;

    void Start () {
        if (source == null)
        {
            source = gameObject.transform;
        }
    }

    public void Execute()
    {
        var result = Instantiate(source.gameObject);
        // With worldPositionStays false the copy keeps its local values relative to the new
        // parent; a null target puts it at the scene root.
        result.transform.SetParent(target, Options.worldPositionStays);
        if (Options.alwaysActivate)
        {
            result.gameObject.SetActive(true);
        }
        if (Options.localPositionToZero)
        {
            result.gameObject.transform.localPosition = Vector3.zero;
        }
    }

    [Serializable]
    public class Configuration
    {
        /// <summary>
        /// Passed straight to SetParent.
        /// </summary>
        public bool worldPositionStays = false;
        public bool alwaysActivate = true;
        public bool localPositionToZero = true;
    }

}
