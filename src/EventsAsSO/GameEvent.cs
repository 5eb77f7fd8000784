/*
 * A ScriptableObject event asset keeps a list of GameEventListener components; Raise logs the
 * asset's name and calls OnEventRaised on each registered listener. Listeners add and remove
 * themselves, and registering the same listener twice has no effect.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EventsAsSO
{
    [CreateAssetMenu(fileName = "GameEvent", menuName = "ScriptableObjects/GameEvents/Default Game Event (with Name)")]

    public class GameEvent : ScriptableObject
    {
        private readonly List<GameEventListener> eventListeners = new();

        public virtual void Raise()
        {
            Debug.Log("Event " + this.name + " raised");
            // Walking the list backward lets a listener unregister itself inside its callback
            // without the loop skipping the listeners still to be called.
            for (int i = this.eventListeners.Count - 1; i >= 0 ; i--)
            {
                eventListeners[i].OnEventRaised();
            }
        }
        public void RegisterListener(GameEventListener listener)
        {
            if (!eventListeners.Contains(listener)) 
            {
                eventListeners.Add(listener);
            }
        }
        public void UnregisterListener(GameEventListener listener)
        {
            if(eventListeners.Contains(listener))
            {
                eventListeners.Remove(listener);
            }   
        }
    }
}
