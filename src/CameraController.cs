/*
 * Orbits this transform from mouse drag, joystick axes or touch. Yaw is stored as rotationX and
 * pitch as rotationY, and they are written back as local Euler angles (-rotationY, rotationX, 0).
 * Update handles input first, then scroll-wheel zoom on the main camera's field of view, then a
 * timed auto-rotation started by StartAutoRotation. Any key press cancels a running auto-rotation
 * and fires its UI callback, while a rotation that runs to the end fires the other callback.
 * RotateCam and SetRot let other code set the angles directly.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public bool _debugRay = false;

    #region DefineVariables

    // Caméra ------------------------------------------------------------------
    public RotationAxes axes = RotationAxes.MouseXAndY;
    // Amount that the camera rotates
    public float sensitivityX = 15f;
    public float sensitivityY = 15f;

    public float sensitivityJoystickX = 1f;
    public float sensitivityJoystickY = 1f;

    public float touchSensitivityX = 0.08f;
    public float touchSensitivityY = 0.08f;

    // Clamps on rotation
    public float minimumX = -30F;
    /// <summary>
    /// Yaw limits are in degrees around 0, so with -30 and 30 MoveCam keeps local yaw within 0 to
    /// 30 or 330 to 360.
    /// </summary>
    public float maximumX = 30F;
    public float minimumY = -40F;
    /// <summary>
    /// These are the pitch limits for rotationY. Because it is written negated, -40 to -20 becomes
    /// a local X angle of 20 to 40 degrees.
    /// </summary>
    public float maximumY = -20f;

    // Zoom
    public float maxFocal = 120;
    public float minFocal = 50;
    /// <summary>
    /// The field of view changes by this many degrees per frame while the wheel moves, and stays
    /// within minFocal and maxFocal.
    /// </summary>
    public int zoomStep = 2;

    // rotation actuelle
    private float rotationY = 0F;
    private float rotationX = 0F;

    private Camera cam;

    // auto rotation
    private bool _autoRotate = false;
    private float _autoRotateDirection = 1f;
    /// <summary>
    /// These are the degrees still left to turn during auto-rotation, reduced as each step is
    /// applied.
    /// </summary>
    private float _autoRotationSize = 360f;
    private float _startRotationY;

    private float _autoRotationTimer;
    private float _autoRotationStep;
    private System.Action _endOfAutoRotateAction;
    private System.Action _UIendOfAutoRotateAction;
    private bool buttonDown = false;

    public bool isAutoRotating
    {
        get { return _autoRotate; }
    }

    public enum InputMode
    {
        Mouse,
        JoyStick,
    }
    #endregion

    void OnEnable()
    {
        // Euler X is stored negated as rotationY and Y as rotationX, matching how they are written
        // back as (-rotationY, rotationX, 0).
        rotationX = transform.localEulerAngles.y;
        rotationY = -transform.localEulerAngles.x;
    }
    void Awake()
    {
        cam = Camera.main;
    }

    // Détecte si on appuie sur un bouton en dehors des boutons d'UI
    private bool ButtonDown()
    {
        // It is true while the left mouse button is held or either joystick look axis reads
        // anything other than zero, with no dead zone.
        return (Input.GetMouseButton(0)
            || (Mathf.Abs(Input.GetAxisRaw("Mouse Y JoyStick")) > 0 )
            || (Mathf.Abs(Input.GetAxisRaw("Mouse X JoyStick")) > 0 ));
    }

    void Update(){

        if (_debugRay)
        {
            Debug.DrawRay(cam.transform.position, cam.transform.forward * 100, Color.blue, 0.2f);
        }

        // Input.anyKey also counts mouse buttons, so starting a drag also ends an auto-rotation.
        if(Input.anyKey && _autoRotate)
        {
            HaltAutoRotation();
            if (_UIendOfAutoRotateAction != null)
            {
                _UIendOfAutoRotateAction();
            }
        }

        if (Input.GetMouseButton(0))
        {
            MoveCam(InputMode.Mouse);
        }
        // Joystick look uses a 0.1 dead zone, and mouse and joystick can both move the camera in
        // the same frame.
        if (Mathf.Abs(Input.GetAxis("Mouse Y JoyStick")) > 0.1f || Mathf.Abs(Input.GetAxis("Mouse X JoyStick")) > 0.1f)
        {
            MoveCam(InputMode.JoyStick);
        }

        Zoom();

        AutoRotate();
    }

    /// <summary>
    /// Flipping the sign inverts MoveCam and also RotateCam, which reads only the sign.
    /// </summary>
    public void InverseControlsX()
    {
        sensitivityX *= -1f;
    }

    public void InverseControlsY()
    {
        sensitivityY *= -1f;
    }

    // Bouge la caméra
    private void MoveCam(InputMode inputMode)
    {
        float cameraMoveX = 0f;
        float cameraMoveY = 0f;

        if (axes == RotationAxes.MouseXAndY)
        {
            // A touch takes priority over the inputMode passed in, and only the first touch's
            // delta is used.
            if (Input.touchCount > 0)
            {
                cameraMoveX = Input.touches[0].deltaPosition.x * touchSensitivityX;
                cameraMoveY = Input.touches[0].deltaPosition.y * touchSensitivityY;
               
            }
            else
            {
                switch (inputMode)
                {
                    case InputMode.Mouse:
                        cameraMoveX = Input.GetAxis("Mouse X");
                        cameraMoveY = Input.GetAxis("Mouse Y");
                        break;
                    case InputMode.JoyStick:
                        // Joystick values are scaled by deltaTime so the speed does not depend on
                        // frame rate, unlike the mouse deltas.
                        cameraMoveX = Input.GetAxis("Mouse X JoyStick") * sensitivityJoystickX * Time.deltaTime;
                        cameraMoveY = Input.GetAxis("Mouse Y JoyStick") * sensitivityJoystickY * Time.deltaTime;
                        break;
                }

                if (Input.touchSupported)
                {                    
                    if (Mathf.Abs(cameraMoveX) > 5 || Mathf.Abs(cameraMoveY) > 5)
                    {
                        // to handle first touch in game (it mooves the cam)
                        cameraMoveX = 0;
                        cameraMoveY = 0;
                    }

                }

            }

            // Récupère la rotation de l'appareil photo
            rotationX = transform.localEulerAngles.y + cameraMoveX * sensitivityX;
            // Yaw is rebuilt from the current transform on each call, while pitch accumulates in
            // rotationY. Outside changes to yaw are kept, but pitch is always the stored value.
            rotationY = rotationY + cameraMoveY * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            // 0 < rotationX < 360
            // si on va vers la borne de rotation 360 -> 0 donc on dépasse les 360, au lieu de faire passer la valeur dans les négatif on lui affecte 360 + minimumX
            if (rotationX < 360 + minimumX && rotationX > 181)
            {
                // For example, a yaw of 300 lies between 181 and 330, so it becomes 330, and a yaw
                // of 35 is above 30 and below 180, so it becomes 30.
                rotationX = 360 + minimumX;
            }
            else if (rotationX > maximumX && rotationX < 180)
            {
                rotationX = maximumX;
            }

            // On applique la rotation
            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
        }
        else if (axes == RotationAxes.MouseX)
        {
            // The single-axis modes rotate around one axis only and ignore touch and joystick
            // values.
            transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
        }
        else
        {
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
        }
    }


    /// <summary>
    /// Only the sign of direction is kept, and range is the total number of degrees to turn over
    /// duration seconds. Both callbacks are replaced on every call.
    /// </summary>
    public void StartAutoRotation(float direction, float duration, float range, System.Action EndOfRotCallback, System.Action UIEndOfRotCallback)
    {
        _autoRotate = true;
        _autoRotationSize = range;
        _autoRotateDirection = Mathf.Sign(direction);
        // The pitch at the start decides which way rotationY is pulled toward 0 during the
        // rotation.
        _startRotationY = rotationY;
        _autoRotationStep = 0;
        _endOfAutoRotateAction = EndOfRotCallback;
        _UIendOfAutoRotateAction = UIEndOfRotCallback;
        _autoRotationTimer = duration;
    }

    /// <summary>
    /// Stops the camera of rotating.
    /// </summary>
    public void HaltAutoRotation()
    {
        _autoRotate = false;
    }


    /// <summary>
    /// Draws a 500-unit debug ray along the camera that lasts one second.
    /// </summary>
    private void CenterUIRaycast()
    {
        Debug.DrawRay(cam.transform.position, cam.transform.forward * 500, Color.blue, 1f);
        Vector2 pointer;

        pointer.x = Screen.width / 2;
        pointer.y = Screen.height / 2;
    }


    private void AutoRotate()
    {
        if (_autoRotate)
        {
            // Once the timer is at or below zero, the next frame stops the rotation and calls the
            // end callback, not the UI callback.
            if(_autoRotationTimer > 0)
            {
                // The remaining angle drops by the previous frame's step, then the step is
                // recomputed so the rest still finishes when the timer reaches zero. For example,
                // 90 degrees remaining with 1 s left at 0.02 s per frame gives 1.8 degrees; a frame
                // longer than the time left takes the whole rest.
                _autoRotationSize -= _autoRotationStep;
                _autoRotationStep = (_autoRotationSize / _autoRotationTimer) * Mathf.Min(Time.deltaTime, _autoRotationTimer);
                _autoRotationTimer -= Time.deltaTime;
                rotationX = rotationX + _autoRotationStep * _autoRotateDirection;

                // rotationY moves toward 0 by the same step as yaw, and the clamp below then keeps
                // it within minimumY and maximumY, so with the defaults it stops at -20.
                if (_startRotationY > 0)
                {
                    if(rotationY != 0)
                    {
                        rotationY -= _autoRotationStep;
                        if(rotationY < 0)
                        {
                            rotationY = 0;
                        }
                    }
                }
                else if(rotationY != 0)
                {
                    rotationY += _autoRotationStep;
                    if(rotationY > 0)
                    {
                        rotationY = 0;
                    }
                }

                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
            }
            else
            {
                HaltAutoRotation();
                if (_endOfAutoRotateAction != null)
                {
                    _endOfAutoRotateAction();
                }
              
            }
        }
    }


    /// <summary>
    /// Deltas are applied in degrees directly, using only the sign of each sensitivity, and unlike
    /// MoveCam no yaw limit is applied.
    /// </summary>
    public void RotateCam(float deltaRotX, float deltaRotY)
    {
        if (axes == RotationAxes.MouseXAndY)
        {
            // Récupère la rotation de l'appareil photo
            rotationX = transform.localEulerAngles.y + deltaRotX * Mathf.Sign(sensitivityX);
            rotationY = rotationY + deltaRotY * Mathf.Sign(sensitivityY);
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            // On applique la rotation
            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
        }
        else if (axes == RotationAxes.MouseX)
        {
            transform.Rotate(0, deltaRotX * Mathf.Sign(sensitivityX), 0);
        }
        else
        {
            rotationY += deltaRotY * Mathf.Sign(sensitivityY);
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
        }
    }


    #region Zoom
    private void Zoom()
    {
        // Scrolling forward narrows the field of view, for example from 60 to 58 with zoomStep 2,
        // and never below minFocal.
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            // zoom in
            cam.fieldOfView = Mathf.Max(cam.fieldOfView - zoomStep, minFocal);
        }
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            // zoom out
            cam.fieldOfView = Mathf.Min(cam.fieldOfView + zoomStep, maxFocal);
        }
    }
    #endregion

    /// <summary>
    /// Pitch comes first and then yaw, and neither is clamped.
    /// </summary>
    public void SetRot(float rotY, float rotX)
    {
        rotationY = rotY;
        rotationX = rotX;
        transform.localEulerAngles = new Vector3(-rotationY, rotX, 0);
    }

    public enum RotationAxes
    {
        MouseXAndY,
        MouseX,
        MouseY
    }
}
