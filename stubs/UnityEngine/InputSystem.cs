// Stand-in for Unity's Input System: the mouse's position and InputAction bound to one control path.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();

        public Vector2Control position { get; } = new Vector2Control();
    }

    public class InputAction
    {
        private static readonly List<InputAction> enabledActions = new List<InputAction>();
        private readonly string binding;

        /// <summary>
        /// This stub ignores the name argument, while Unity's InputAction keeps it as the action's
        /// name.
        /// </summary>
        public InputAction(string name = null, string binding = null)
        {
            this.binding = binding;
        }

        public event Action<CallbackContext> performed;

        public void Enable()
        {
            if (!enabledActions.Contains(this))
                enabledActions.Add(this);
        }

        public void Disable()
        {
            enabledActions.Remove(this);
        }

        internal static void Press(string path)
        {
            foreach (InputAction action in enabledActions.ToArray())
            {
                if (action.binding == path)
                    action.performed?.Invoke(new CallbackContext());
            }
        }

        public struct CallbackContext
        {
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class Vector2Control
    {
        internal Vector2 value;

        public Vector2 ReadValue()
        {
            return value;
        }
    }
}
