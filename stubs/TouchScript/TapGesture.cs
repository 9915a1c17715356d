// Stand-in for the touch plug-in's tap gesture (TouchScript.Gestures.TapGesture): the host makes the tap.
using System;
using UnityEngine;

namespace TouchScript.Gestures
{
    public class TapGesture : MonoBehaviour
    {
        public event EventHandler<EventArgs> Tapped;

        /// <summary>Raises Tapped and sends the "OnTap" message to the components of its object.</summary>
        public void Tap()
        {
            Tapped?.Invoke(this, EventArgs.Empty);
            gameObject.SendMessage("OnTap");
        }
    }
}
