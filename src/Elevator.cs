using PrimeTween;
using UnityEngine;

/// <summary>
/// The elevator car: moves between floors and reports each arrival to the panel.
/// </summary>
public class Elevator : MonoBehaviour
{
    [SerializeField] private float heightPerFloor = 3f;
    [SerializeField] private float timePerFloor = 1f;
    [SerializeField] private int currentFloor;
    [SerializeField] private ElevatorControllerPanel controllerPanel;

    // Audio
    [SerializeField] private AudioClip audioClipReachFloor;

    private bool isMoving;

    /// <summary>
    /// Refused, returning false, while moving or when already on that floor.
    /// </summary>
    public bool MoveTo(int floor, bool playSoundOnReachFloor)
    {
        if (isMoving || floor == currentFloor)
            return false;

        isMoving = true;
        float duration = Mathf.Abs(floor - currentFloor) * timePerFloor;
        currentFloor = floor;

        Tween.PositionY(transform, floor * heightPerFloor, duration, Ease.InOutSine).OnComplete(() =>
        {
            isMoving = false;

            if (playSoundOnReachFloor)
                AudioManager.Instance.PlaySfx(audioClipReachFloor);

            controllerPanel.ShowEnteredCodeVisualization(floor);
        });

        return true;
    }
}
