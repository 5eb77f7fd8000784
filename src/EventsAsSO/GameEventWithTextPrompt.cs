/*
 * A GameEvent variant whose Raise bypasses the base listener list and instead passes its assigned
 * TextPromptSO to the static textPromptEvent delegate.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EventsAsSO
{
    [CreateAssetMenu(fileName = "GameEventTP", menuName = "ScriptableObjects/GameEvents/DynamicContent/Game Event with TextPrompt")]
    public class GameEventWithTextPrompt : GameEvent
    {
        // Text Prompt event definition
        public delegate void TextPromptEvent(TextPromptSO theEvent);
        [SerializeField] private TextPromptSO textPrompt;

        /// <summary>
        /// Because this is static, every subscriber receives prompts raised by every asset of this
        /// type.
        /// </summary>
        public static TextPromptEvent textPromptEvent;

        public override void Raise()
        {
            Debug.Log("Event (with TextPrompt) " + this.name + " raised");
            textPromptEvent?.Invoke(GetTextPrompt());
        }


        private TextPromptSO GetTextPrompt() { return textPrompt; }
    }
}
