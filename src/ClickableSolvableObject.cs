using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A puzzle's clickable body: a click zooms the camera onto it, and only then makes it interactive.
/// </summary>
public class ClickableSolvableObject : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private Transform cameraPoint;
    [SerializeField] private UnityEvent onZoomIn;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (FindFirstObjectByType<PlayerPOVController>().LeaveFixedPosition(cameraPoint))
            onZoomIn?.Invoke();
    }
}
