/*
 * An elevator panel that goes through two stages. First, clicks on its area try the selected
 * inventory item against each missing button, and once every button is repaired the panel switches
 * off its own click area and hands interaction to the buttons. Later, floor buttons report their
 * digit through TryToEnterCode, and ShowEnteredCodeVisualization lights the buttons for the digits
 * so far, flashes them when the whole code is entered, and then keeps only floor 0's button
 * flashing. Reaching floor 0 after the correct code invokes the final UnityEvent, with the entered
 * string and correct-code flag shared between those two methods.
 */
using NaughtyAttributes;
using PrimeTween;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ElevatorControllerPanel : MonoBehaviour
{
    [SerializeField] private ElevatorControllerPanelButton[] buttons;
    [SerializeField] private GameObject clickableArea;
    [SerializeField] private ClickableButtonWithNewEventSystem buttonEventSystem;

    // Audio
    [SerializeField] private AudioClip audioClipRepair;

    // Events
    [SerializeField] private UnityEvent onReachFinalyActivatedFloor;
    
    // Data
    private bool isInteractive; 
    [SerializeField] private bool startSolvedByDefault;
    private bool isSolved;
    private const string codeToEnter = "1936";
    private string currentEnteredCode;
    private const int floorToActivateWithCorrectCode = 0;
    private bool codeWasEnteredCorrectly;


    private void Awake()
    {
        currentEnteredCode = "";
        codeWasEnteredCorrectly = false;
    }

    private void Start()
    {
        // This runs while isSolved is still false, so the click area and event system are switched
        // off.
        SetInteractive(false);
        
        isSolved = startSolvedByDefault;
        // Here CheckIfSolved only makes the buttons clickable if all of them start repaired, and
        // isSolved stays true either way. The call below then keeps button interaction off until
        // SetInteractive(true) arrives.
        if (isSolved)
            CheckIfSolved();
        
        SetButtonsInteractive(false);
    }

    public void SetInteractive(bool isInteractive)
    {
        // Once solved, the buttons follow the requested state while the panel's own area stays
        // off.
        if (isSolved)
            SetButtonsInteractive(isInteractive);

        if (isSolved && isInteractive)
            return;

        this.isInteractive = isInteractive;
        clickableArea.SetActive(isInteractive);
        buttonEventSystem.enabled = isInteractive;
    }

    private void SetButtonsInteractive(bool isInteractive)
    {
        for (int i = 0; i < buttons.Length; i++)
            buttons[i].SetInteractive(isInteractive);
    }

    public void OnClick() //Used by ClickableButtonWithNewEventSystem
    {
        if (!isInteractive)
            return;

        ItemDataSO tmpSelectedItem = Inventory.Instance.GetSelectedItem();

        // The selected item repairs the first missing button that takes it, and is used up.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (!buttons[i].IsRepaired && TryRepairButton(i, tmpSelectedItem))
                break;
        }

        // This runs after every click, even when nothing was repaired.
        CheckIfSolved();
    }

    private bool TryRepairButton(int i, ItemDataSO tmpSelectedItem)
    {
        // With no selected item nothing is repaired, so every button is passed over.
        if (tmpSelectedItem == null)
            return false;

        if (buttons[i].TryToSolve(tmpSelectedItem))
        {
            buttons[i].ShowButton(true);
            Inventory.Instance.RemoveSelectedItem();

            AudioManager.Instance.PlaySfx(audioClipRepair);
            return true;
        }

        return false;
    }

    private void CheckIfSolved()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (!buttons[i].IsRepaired)
                return;
        }

        // This is called before isSolved is set, so it switches off the click area and event
        // system before the buttons take over.
        SetInteractive(false);
        SetButtonsInteractive(true);
        MakeButtonsClickable();
        isSolved = true;
    }

    private void MakeButtonsClickable()
    {
        for (int i = 0; i < buttons.Length; i++)
            buttons[i].MakeClickable();
    }

    public void TurnOnPower()
    {
        MakeButtonsFunctional();
    }

    private void MakeButtonsFunctional()
    {
        for (int i = 0; i < buttons.Length; i++)
            buttons[i].MakeFunctional();
    }

    public void TryToEnterCode(int digit)
    {
        // Each digit is appended first, and the checks below decide whether the sequence still
        // fits. For example, after "19" a 4 gives "194", which is not a prefix of the code, so
        // visuals reset and the string is cleared, dropping the 4 as well.
        currentEnteredCode += digit.ToString();
        if (codeWasEnteredCorrectly)
        {
            // After the full code, pressing any floor other than 0 cancels the correct state and
            // clears the visuals.
            if (digit != floorToActivateWithCorrectCode)
            {
                codeWasEnteredCorrectly = false;
                ResetButtonsCodeVisuals();
            }
        }
        else if (!codeToEnter.StartsWith(currentEnteredCode))
        {
            ResetButtonsCodeVisuals();
        }
    }

    private void ResetButtonsCodeVisuals()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].Glow(false);
            buttons[i].StopFlashing();
        }

        currentEnteredCode = "";
    }

    public void ShowEnteredCodeVisualization(int currentFloor)
    {
        if (codeWasEnteredCorrectly)
        {
            if (currentFloor == floorToActivateWithCorrectCode)
                onReachFinalyActivatedFloor?.Invoke();

            return;
        }

        // An empty entry counts as a prefix but lights nothing, while a partial prefix such as
        // "19" glows buttons 1 and 9.
        if (codeToEnter.StartsWith(currentEnteredCode))
        {
            if (currentEnteredCode == codeToEnter)
            {
                codeWasEnteredCorrectly = true;
                // Each code digit selects the button at that array index to flash.
                foreach (char digit in codeToEnter)
                {
                    buttons[int.Parse(digit.ToString())].Flash();
                    StartCoroutine(FlashDelayed(floorToActivateWithCorrectCode, 4.0f));
                }
            }
            else
            {
                for (int i = 0; i < currentEnteredCode.Length; i++)
                    buttons[int.Parse(currentEnteredCode[i].ToString())].Glow(true);
            }
        }
    }

    private IEnumerator FlashDelayed(int buttonIndex, float delay)
    {
        yield return new WaitForSeconds(delay);
        
        // After the delay only the target button keeps flashing, and every other button is told to
        // stop.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (i == buttonIndex)
                buttons[i].Flash();
            else
                buttons[i].StopFlashing();
        }
    }
}
