/*
 * One elevator panel button that can start missing, be repaired by a matching item, and later
 * drive the elevator. Visibility and repair share one state, since ShowButton both shows the
 * visuals and sets IsRepaired. Click only acts when the button is repaired, clickable and
 * interactive, and no press animation is running. It then animates the press and either plays a
 * plain click and an optional event while not yet functional, or moves the elevator to the floor
 * given by this object's sibling index and reports that digit to the parent panel. Glow and Flash
 * drive the highlight that shows the entered code.
 */
using NaughtyAttributes;
using PrimeTween;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ElevatorControllerPanelButton : MonoBehaviour
{
    [SerializeField] private GameObject buttonVisuals;
    [SerializeField] private GameObject clickableArea;
    [SerializeField] private GameObject glowablePart;
    
    // Data
    [SerializeField] private bool visibleByDefault = true;
    private bool isRepaired;

    [SerializeField] private bool playSoundOnReachFloor = true;
    private bool isClickable;
    
    [HideIf("visibleByDefault")]
    [SerializeField] private ItemDataSO itemToSolve;

    [SerializeField] private bool functionalByDefault;
    private bool isFunctional;

    [HideIf("functionalByDefault")]
    [Tooltip("optional")]
    [SerializeField] private UnityEvent onClickWhenNotFunctional;

    private bool isInteractive;
    private bool isAnimating;
    private bool isFlashing;

    // Audio
    [SerializeField] private AudioClip audioClipClickable;
    [SerializeField] private AudioClip audioClipFunctional;

    public bool IsRepaired { get { return isRepaired; } }

    private void Awake()
    {
        isRepaired = false;
        isClickable = false;
        isFunctional = functionalByDefault;
        isInteractive = false;
        isAnimating = false;
        // Because of this, buttons that are visible by default start repaired.
        ShowButton(visibleByDefault);
        isFlashing = false;
        Glow(false);
    }

    public void ShowButton(bool visible)
    {
        buttonVisuals.SetActive(visible);
        isRepaired = visible;
    }

    [Button(enabledMode: EButtonEnableMode.Playmode)]
    public void RepairThisButton()
    {
        ShowButton(true);
    }

    public bool TryToSolve(ItemDataSO selectedItem)
    {
        // This compares item references, so a null item matches only when no itemToSolve is
        // assigned.
        return selectedItem == itemToSolve;
    }

    public void MakeClickable()
    {
        isClickable = true;
    }

    public void MakeFunctional()
    {
        isFunctional = true;
    }

    public void SetInteractive(bool isInteractive)
    {
        this.isInteractive = isInteractive;
        clickableArea.SetActive(isInteractive);
    }

    public void Click() //Click is used in Button Event System prefab.
    {
        if (!isRepaired)
            return;

        if (!isClickable)
            return;

        if (!isInteractive)
            return;

        // The press takes 0.1 s in, a 0.25 s hold and 0.2 s out, so further clicks are ignored for
        // about 0.55 s.
        if (isAnimating)
            return;

        isAnimating = true;
        float initialX = buttonVisuals.transform.localPosition.x;
        float clickedX = initialX + 0.007f;

        Sequence.Create()
                .Group(Tween.LocalPositionX(buttonVisuals.transform, clickedX, 0.1f, Ease.InSine))
                .ChainDelay(0.25f)
                .Chain(Tween.LocalPositionX(buttonVisuals.transform, initialX, 0.2f, Ease.InSine))
                .OnComplete(() =>
                {
                    isAnimating = false;
                });

        if (!isFunctional)
        {
            AudioManager.Instance.PlaySfx(audioClipClickable, Random.Range(0.99f, 1.01f));
            onClickWhenNotFunctional?.Invoke();
            return;
        }

        // The sibling index serves as both floor number and code digit, so the panel's buttons
        // array order and this sibling order must agree for the code visuals to light the pressed
        // button.
        bool tmpHasMoved = FindFirstObjectByType<Elevator>().MoveTo(transform.GetSiblingIndex(), playSoundOnReachFloor);
        
        if (tmpHasMoved)
        {
            GetComponentInParent<ElevatorControllerPanel>().TryToEnterCode(transform.GetSiblingIndex());

            // The second argument rises with the floor: index 3 gives 0.96 + 0.03 = 0.99.
            AudioManager.Instance.PlaySfx(audioClipFunctional, 0.96f + transform.GetSiblingIndex() * 0.01f);
        }
        else
        {
            // This is played when the elevator did not move, with a lower value than the normal
            // click.
            AudioManager.Instance.PlaySfx(audioClipClickable, Random.Range(0.79f, 0.81f));
        }
    }

    [Button(enabledMode: EButtonEnableMode.Playmode)]
    public void GlowOn()
    {
        Glow(true);
    }

    [Button(enabledMode: EButtonEnableMode.Playmode)]
    public void GlowOff()
    {
        Glow(false);
    }

    public void Glow(bool enabled)
    {
        glowablePart.SetActive(enabled);
    }

    [Button(enabledMode: EButtonEnableMode.Playmode)]
    public void Flash()
    {
        if (isFlashing)
            return;

        isFlashing = true;
        StartCoroutine(FlashCoroutine());
    }

    private IEnumerator FlashCoroutine()
    {
        WaitForSeconds myWait = new WaitForSeconds(0.5f);
        // StopFlashing only clears the flag, and the loop notices it only after the current on/off
        // cycle, so the glow may turn on once more before the loop ends.
        while (isFlashing)
        {
            yield return myWait;
            Glow(true);
            yield return myWait;
            Glow(false);
        }

        // The coroutine waits for the end of the frame, then forces the glow off.
        yield return new WaitForEndOfFrame();

        Glow(false);
    }

    public void StopFlashing()
    {
        isFlashing = false;
    }
}
