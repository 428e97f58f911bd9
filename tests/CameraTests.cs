/*
 * Checks the camera controller through simulated input: the mouse with its button held, the right
 * stick and the wheel turn or zoom the main camera, and an auto rotation either ends by itself or
 * stops at a key press. Angles are compared as the two-decimal Vector3 text.
 */
using UnityEngine;
using Xunit;

public class CameraTests
{
    // Mouse drag and the right stick turn the camera within its clamps, the wheel zooms
    // within 50 to 120, and an axis inverts.
    [Fact]
    public void DragAndStickTurnTheCameraWithinItsClampsAndTheWheelZooms()
    {
        Game.Start(1);
        var camera = Camera.main;
        Host.Press("Mouse0");
        Host.SetAxis("Mouse X", 1);
        Host.Frame(1 / 60f);
        Assert.Equal("(30.00, 15.00, 0.00)", camera.transform.eulerAngles.ToString());
        Game.Wait(0.2f);
        Host.SetAxis("Mouse X", 0);
        Host.SetAxis("Mouse Y", -1);
        Game.Wait(0.2f);
        Assert.Equal("(40.00, 30.00, 0.00)", camera.transform.eulerAngles.ToString());
        Host.Release("Mouse0");
        Host.SetAxis("Mouse Y", 0);
        camera.GetComponent<CameraController>().InverseControlsX();
        Host.SetAxis("Mouse X JoyStick", 1);
        Game.Wait(1);
        // With X inverted, a full second of stick starting from a yaw of 30 is expected to end at
        // 15, within one decimal.
        Assert.Equal(15, camera.transform.eulerAngles.y, 1);
        Host.SetAxis("Mouse X JoyStick", 0);

        Host.SetAxis("Mouse ScrollWheel", 1);
        Game.Wait(0.5f);
        Assert.Equal(50, camera.fieldOfView);
        Host.SetAxis("Mouse ScrollWheel", -1);
        Game.Wait(1);
        Assert.Equal(120, camera.fieldOfView);
    }

    [Fact]
    public void AutoRotationRunsItsCourseOrHaltsOnAnyKey()
    {
        Game.Start(1);
        var controller = Object.FindObjectOfType<CameraController>();
        controller.SetRot(-30, 10);
        Assert.Equal("(30.00, 10.00, 0.00)", controller.transform.eulerAngles.ToString());
        bool ended = false, halted = false;
        controller.StartAutoRotation(1, 1, 90, () => ended = true, () => halted = true);
        Game.Wait(1.1f);
        Assert.True(ended && !halted);
        // The yaw of 10 set by SetRot plus the 90 degrees turned in one second gives 100.
        Assert.Equal(100, controller.transform.eulerAngles.y, 1);
        // This end callback would set ended back to false, so ended still being true at the next
        // assert shows the halted run never reached its end.
        controller.StartAutoRotation(-1, 1, 90, () => ended = false, () => halted = true);
        Game.Wait(0.5f);
        Host.Press("Space");
        Host.Frame(1 / 60f);
        Assert.True(ended && halted && !controller.isAutoRotating);
        float yaw = controller.transform.eulerAngles.y;
        controller.RotateCam(5, 0);
        Assert.Equal(yaw + 5, controller.transform.eulerAngles.y, 3);
    }
}
