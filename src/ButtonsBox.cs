/*
 * A puzzle box opens once its toggle buttons match a fixed on/off pattern. SetInteractive passes
 * the interactive state to every button. CheckIfSolved compares each button's IsClicked against
 * the pattern. On a match it plays the open animation and sound, locks the buttons, and marks the
 * collectables inside as collectable. After that the box refuses to become interactive again.
 */
using NaughtyAttributes;
using UnityEngine;

public class ButtonsBox : MonoBehaviour
{
    [SerializeField]private Animator animator;
    [SerializeField] private GameObject releasableContent;

    [SerializeField] private AudioClip audioClipOpen;

    [SerializeField] private ButtonsBoxButton[] buttons;

    private bool isInteractive;
    private bool isSolved;

    private void Awake()
    {
        SetInteractive(false);
        isSolved = false;
    }

    public void SetInteractive(bool isInteractive)
    {
        // After solving, requests to turn interaction on are ignored, while turning it off still
        // goes through.
        if (isSolved && isInteractive)
            return;

        this.isInteractive = isInteractive;

        for (int i = 0; i < buttons.Length; i++)
            buttons[i].SetInteractive(isInteractive);
    }

    [Button(enabledMode: EButtonEnableMode.Playmode)]
    public void Open()
    {
        animator.SetTrigger("Open");
        AudioManager.Instance.PlaySfx(audioClipOpen);
    }

    public void CheckIfSolved()
    {
        if (isSolved)
            return;

        for (int i = 0; i < buttons.Length; i++)
        {
            // The pattern is buttons 0, 5 and 7 pressed and buttons 1 to 4, 6 and 8 released. For
            // example, pressed set {0,5,7} opens the box, while {0,2,5,7} returns at index 2.
            // Indexes above 8 match no case and are never checked.
            switch (i)
            {
                case 0:
                case 5:
                case 7:
                    if (!buttons[i].IsClicked)
                        return;
                    break;

                case 1:
                case 2:
                case 3:
                case 4:
                case 6:
                case 8:
                    if (buttons[i].IsClicked)
                        return;
                    break;
            }
        }

        Open();

        SetInteractive(false);
        ReleaseContent();
        isSolved = true;
    }

    private void ReleaseContent()
    {
        // Content is not activated here, and GetComponentsInChildren skips inactive objects by
        // default, so only collectables under active children are flagged.
        Collectable[] collectables = releasableContent.GetComponentsInChildren<Collectable>();

        foreach (Collectable collectable in collectables)
            collectable.isCollectable = true;
    }
}
