/*
 * A component that calls SetupListeners on each InputEvent in Actions when enabled and
 * RemoveListeners on each when disabled, tying those actions' input hookups to this component's
 * enabled state.
 */
using UnityEngine;
using System.Collections.Generic;
using JUTPS.InputSystem;
using UnityEngine.Events;

namespace JUTPS.InputEvents
{
    public class CustomInputEvents : MonoBehaviour
    {
        [Header("Actions")]
        public List<InputEvent> Actions = new List<InputEvent>();

        private void OnEnable()
        {
            foreach (InputEvent action in Actions)
                action.SetupListeners();
        }

        private void OnDisable()
        {
            foreach (InputEvent action in Actions)
                action.RemoveListeners();
        }
    }
}
