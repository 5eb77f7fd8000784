/*
 * A toolbox whose lid opens once, either at Start when openByDefault is set or through Open.
 * Opening plays a sound, hides the click area, marks the contents collectable, and swings the lid
 * to -63 degrees on X with an elastic ease. Any later Open call does nothing.
 */
using NaughtyAttributes;
using PrimeTween;
using UnityEngine;

public class Toolbox : MonoBehaviour
{
    [SerializeField]private GameObject releasableContent;
    [SerializeField]private Transform topPart;
    [SerializeField]private GameObject interactiveAreaToOpen;

    // Data
    [SerializeField]private bool openByDefault;
    private bool isInteractive;
    private bool isSolved;

    // Audio
    [SerializeField]private AudioClip audioClip;


    private void Awake()
    {
        SetInteractive(false);
        isSolved = false;
        // This sets the closed lid pose that Open tweens away from.
        topPart.localRotation = Quaternion.identity;
    }

    private void Start()
    {
        if (openByDefault)
            Open();
    }
    public void SetInteractive(bool isInteractive)
    {
        // The solved guard applies only when the toolbox is not open by default, so an
        // open-by-default toolbox can still have its area turned back on.
        if (!openByDefault && isSolved && isInteractive)
            return;

        this.isInteractive = isInteractive;
        interactiveAreaToOpen.SetActive(isInteractive);
    }

   [Button(enabledMode: EButtonEnableMode.Playmode)]
    public void Open()
    {
        if (isSolved)
            return;

        AudioManager.Instance.PlaySfx(audioClip, 1.4f);

        SetInteractive(false);
        ReleaseContent();
        isSolved = true;

        Tween.LocalRotation(topPart, Quaternion.Euler(Vector3.right * -63), 1.2f, Ease.OutElastic);
    }

    private void ReleaseContent()
    {
        Collectable[] collectables = releasableContent.GetComponentsInChildren<Collectable>();

        foreach (Collectable collectable in collectables)
            collectable.isCollectable = true;
    }
}
