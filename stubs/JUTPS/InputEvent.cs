// Stand-in for JU TPS's InputEvent: one InputAction bound to a UnityEvent.
using System;
using UnityEngine.Events;
using UnityEngine.InputSystem;

namespace JUTPS.InputSystem
{
    [Serializable]
    public class InputEvent
    {
        public InputAction Action;
        public UnityEvent OnPerformed;

        public void SetupListeners()
        {
            Action.performed += Perform;
            Action.Enable();
        }

        public void RemoveListeners()
        {
            Action.performed -= Perform;
            Action.Disable();
        }

        private void Perform(InputAction.CallbackContext context)
        {
            OnPerformed.Invoke();
        }
    }
}
