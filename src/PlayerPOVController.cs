/*
 * Drives the player camera between fixed viewpoints. The camera is parented to one of
 * fixedCameraPoints and tweened to that point's local origin. The left and right arrows step
 * through the points as a ring, LeaveFixedPosition moves the camera under another transform for a
 * close-up, and ReturnToFixedPosition brings it back. While resting at a fixed point, Update tilts
 * the camera slightly toward the mouse. isChangingCameraPosition blocks the tilt and new arrow
 * moves until the rotation tween ends, and isAtFixedPosition decides which UI buttons are shown.
 */
using NaughtyAttributes;
using PrimeTween;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

public class PlayerPOVController : MonoBehaviour
{
    [SerializeField] private float maxAngleX = 2f;
    [SerializeField] private float maxAngleY = 5f;
    [SerializeField] private float smoothnessSpeed = 3f;
    [SerializeField] private float cameraTransitionDuration = 1.2f;
    [SerializeField] private GameObject screenSpaceUI;
    [SerializeField] private GameObject uiButtonLeft;
    [SerializeField] private GameObject uiButtonRight;
    [SerializeField] private GameObject uiButtonBack;

    [SerializeField] private AudioClip audioClipClickArrow;
    [SerializeField] private AudioClip audioClipZoom;
    [SerializeField] private AudioClip audioClipSinkFall;

    [SerializeField] private Transform[] fixedCameraPoints;

    private Vector2 tmpScreenPos;
    private float tmpScreenXNormalized;
    private float tmpScreenYNormalized;
    private Vector3 tmpRotCam;

    private int currentCameraPointIndex;
    private bool isChangingCameraPosition;
    private bool isAtFixedPosition;

    private const int cameraPointIndexToTheLeft_forIntro = 2;
    private const int cameraPointIndexToWallWithDoor_forOutro = 1;
    public static UnityAction onLeaveFixedPositionComplete;

    void Awake()
    {
        // The camera starts at point index 2 with all three UI buttons hidden, and nothing here
        // reparents it, so it stays where the scene places it until the first transition.
        currentCameraPointIndex = cameraPointIndexToTheLeft_forIntro;
        isChangingCameraPosition = false;
        uiButtonLeft.SetActive(false);
        uiButtonRight.SetActive(false);
        uiButtonBack.SetActive(false);
        isAtFixedPosition = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isChangingCameraPosition)
            return;

        if (!isAtFixedPosition)
            return;

        tmpScreenPos = Mouse.current.position.ReadValue();
        // The cursor is normalized to 0–1 on each axis, with clamping for a cursor outside the
        // window. The X range is passed reversed, from maxAngleX down to -maxAngleX.
        tmpScreenXNormalized = Mathf.Clamp01(tmpScreenPos.x / Screen.width);
        tmpScreenYNormalized = Mathf.Clamp01(tmpScreenPos.y / Screen.height);

        tmpRotCam = transform.localRotation.eulerAngles;
        tmpRotCam.x = Util.Map(tmpScreenYNormalized, 0, 1, maxAngleX, -maxAngleX);
        tmpRotCam.y = Util.Map(tmpScreenXNormalized, 0, 1, -maxAngleY, maxAngleY);

        // Each frame moves a fraction of the remaining way; at 60 fps with smoothnessSpeed 3 that
        // fraction is 3/60, or 5% of the remaining angle.
        transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(tmpRotCam), Time.deltaTime * smoothnessSpeed);
    }

    public void CameraTransitionLeft()
    {
        if (isChangingCameraPosition)
            return;

        // Adding Length before the modulo keeps the index non-negative: with 4 points, index 0
        // goes to 3.
        currentCameraPointIndex = (currentCameraPointIndex - 1 + fixedCameraPoints.Length) % fixedCameraPoints.Length;

        AudioManager.Instance.PlaySfx(audioClipClickArrow);

        DoTransition();
    }

    public void CameraTransitionRight()
    {
        if (isChangingCameraPosition)
            return;

        currentCameraPointIndex = (currentCameraPointIndex + 1) % fixedCameraPoints.Length;

        AudioManager.Instance.PlaySfx(audioClipClickArrow);

        DoTransition();
    }

    public void LookTowardsTheDoor()
    {
        currentCameraPointIndex = cameraPointIndexToWallWithDoor_forOutro;

        DoTransition();
    }

    // Set transform rot to match curent fixed point
    private void DoTransition(bool animated = true, Transform newParent = null, UnityAction callback = null)
    {
        // SetParent keeps the world pose by default, so the tweens below start where the camera is
        // and end at the parent's origin and orientation.
        if (newParent == null)
            transform.SetParent(fixedCameraPoints[currentCameraPointIndex]);
        else
            transform.SetParent(newParent);

        isChangingCameraPosition = true;

        Tween.LocalPosition(transform, Vector3.zero, animated ? cameraTransitionDuration * 0.9f : 0, Ease.InOutSine);
        // The rotation tween is the longer one (full duration against 0.9 of it), so its
        // completion marks the end of the move. With animated false, both tweens run at zero
        // duration.
        Tween.LocalRotation(transform, Quaternion.identity, animated ? cameraTransitionDuration : 0, Ease.OutSine).OnComplete(() =>
        {
            isChangingCameraPosition = false;
            callback?.Invoke();
        });
    }

    public bool LeaveFixedPosition(Transform newParent, bool animated = true)
    {
        // This returns false without doing anything when the camera is already away from a fixed
        // point or in the middle of a transition.
        if (!isAtFixedPosition || isChangingCameraPosition)
            return false;

        isAtFixedPosition = false;

        AudioManager.Instance.PlaySfx(audioClipZoom);

        uiButtonLeft.SetActive(false);
        uiButtonRight.SetActive(false);

        // The back button and the static event both wait until the camera arrives.
        DoTransition(animated, newParent, () =>
        {
            uiButtonBack.SetActive(true);

            onLeaveFixedPositionComplete?.Invoke();
        });

        return true;
    }

    public void ReturnToFixedPosition()
    {
        if (isAtFixedPosition)
            return;

        isAtFixedPosition = true;

        AudioManager.Instance.PlaySfx(audioClipZoom);

        uiButtonBack.SetActive(false);
        // Passing null returns the camera to the current fixed point, and the arrows come back
        // only after arrival.
        DoTransition(true, null, () =>
        {
            uiButtonLeft.SetActive(true);
            uiButtonRight.SetActive(true);
        });
    }

    public void ShowScreenSpaceUI(bool visible)
    {
        screenSpaceUI.SetActive(visible);
    }

    [Button(enabledMode: EButtonEnableMode.Playmode)]
    public void SinkDownAnimation()
    {
        StartCoroutine(SinkDownAnimationCoroutine());
    }

    private System.Collections.IEnumerator SinkDownAnimationCoroutine()
    {
        Quaternion orgRot = transform.localRotation;

        yield return new WaitForEndOfFrame();

        // This punches the rotation, then pitches 40 degrees down from the rotation captured
        // before the frame wait, and plays the fall sound at the end.
        Sequence.Create()
                .Chain(Tween.PunchLocalRotation(transform, Vector3.one, 2, 3))
                .Chain(Tween.LocalRotation(transform, orgRot.eulerAngles + Vector3.right * 40, 2, Ease.InBack))
                .ChainCallback(() =>
                {
                    AudioManager.Instance.PlaySfx(audioClipSinkFall);
                });
    }

    public void StartDollyZoom()
    {
        Camera cam = gameObject.GetComponentInChildren<Camera>();

        float orgFov = cam.fieldOfView;
        // Backs 0.9 away along the camera's forward, combined with a narrowing field of view to
        // 30 over the same 7 seconds.
        Vector3 newPos = transform.position + cam.transform.forward * -0.9f;
        float tDuration = 7f;

        Tween.Position(transform, newPos, tDuration, Ease.InOutSine);
        Tween.CameraFieldOfView(cam, 30, tDuration, Ease.InOutSine);
    }
}
