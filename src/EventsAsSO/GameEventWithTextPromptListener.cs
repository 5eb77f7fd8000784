/*
 * While enabled, the component subscribes to the shared static text-prompt delegate and forwards
 * each raised TextPromptSO to its UnityEvent, unsubscribing on disable so disabled components stop
 * receiving prompts.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EventsAsSO
{
    public class GameEventWithTextPromptListener : MonoBehaviour
    {
        [SerializeField] UnityEvent<TextPromptSO> playTextPrompt;

        private void OnEnable()
        {
            GameEventWithTextPrompt.textPromptEvent += OnEventRaised;
        }

        private void OnDisable()
        {
            GameEventWithTextPrompt.textPromptEvent -= OnEventRaised;
        }

        public void OnEventRaised(TextPromptSO textPrompt)
        {
            if (playTextPrompt != null)
            {
                playTextPrompt.Invoke(textPrompt);
            }
        }
    }
}
