/*
 * A ScriptableObject asset holding an inspector-assigned array of GameEvent assets, which
 * GetGameEvents returns directly.
 */
using UnityEngine;

namespace EventsAsSO
{
    [CreateAssetMenu(fileName = "GameEventsCollection", menuName = "ScriptableObjects/GameEvents/Game Events Collection")]

    public class GameEventsCollection : ScriptableObject
    {
        [SerializeField] private GameEvent[] gameEvents;

        public GameEvent[] GetGameEvents() { return gameEvents; }
    }
}
