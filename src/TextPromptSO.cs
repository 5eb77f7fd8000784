using UnityEngine;

/// <summary>
/// The text that a GameEventWithTextPrompt hands to its listeners.
/// </summary>
[CreateAssetMenu(fileName = "TextPrompt", menuName = "ScriptableObjects/Text Prompt")]
public class TextPromptSO : ScriptableObject
{
    [SerializeField] private string text;

    public string Text { get { return text; } }
}
