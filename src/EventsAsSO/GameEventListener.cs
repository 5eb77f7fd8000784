/*
 * A component that registers with its assigned GameEvent while enabled and unregisters when
 * disabled, so the event reaches only enabled listeners, and each one invokes its UnityEvent
 * response.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Events;

namespace EventsAsSO
{
    public class GameEventListener : MonoBehaviour
    {
        [Tooltip("Event to register with.")]
        [SerializeField] private GameEvent theEvent;
        /// <summary>
        /// This only decides whether the response field is drawn in the inspector; the response
        /// still fires when it is false.
        /// </summary>
        [SerializeField] bool showResponseInInspector;
        [Tooltip("Response to invoke when Event is raised.")]
        [ShowIf("showResponseInInspector")]
        [SerializeField] UnityEvent response;

        void OnEnable()
        {
            if(theEvent != null)
            {
                theEvent.RegisterListener(this);
            }
        }
        void OnDisable()
        {
            if(theEvent != null)
            {
                theEvent.UnregisterListener(this);
            }
        }
        public void OnEventRaised()
        {
            if (response != null) {
                response.Invoke();
            }
        }
    }
}
