/*
 * Static helpers over Unity's legacy Input with fixed axis and button names. The ogre reads
 * keyboard axes and Fire buttons, and players read the same kind of names suffixed with their
 * controller index. Button helpers use GetButtonDown, so they are true only on the frame of the
 * press; axis helpers use GetAxisRaw, which applies no smoothing.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{

    private static InputController _instance;
    public static InputController Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Names read by the ogre, which plays on the keyboard rather than a controller.
    /// </summary>
    static string OgreControlerAxisX = "Horizontal";
    static string OgreControlerAxisY = "Vertical";
    static string OgreControlerButtonFork = "Fire1";
    static string OgreControlerButtonSpecial1 = "Fire2";
    static string OgreControlerButtonSpecial2 = "Fire3";

    public static string PlayerControlerStickAxisX = "HorizontalJ";
    public static string PlayerControlerStickAxisY = "VerticalJ";
    public static string PlayerControlerButtonA = "Fire1J";
    public static string PlayerControlerButtonB = "Fire2J";
    public static string PlayerControlerButtonX = "Fire3J";
    public static string PlayerControlerButtonY = "Fire4J";

    private void Awake()
    {
        _instance = this;
    }

    public static float OgreKeyboardUpDown()
    {
        return Input.GetAxisRaw(OgreControlerAxisY);
    }

    public static float OgreKeyboardLeftRight()
    {
        return Input.GetAxisRaw(OgreControlerAxisX);
    }

    public static bool OgreKeyboardForkAttack()
    {
        return Input.GetButtonDown(OgreControlerButtonFork);
    }

    public static bool OgreKeyboardSpecialAttack1()
    {
        return Input.GetButtonDown(OgreControlerButtonSpecial1);
    }

    public static bool OgreKeyboardSpecialAttack2()
    {
        return Input.GetButtonDown(OgreControlerButtonSpecial2);
    }

    /// <summary>
    /// Appends the index to the axis name, so index 2 reads VerticalJ2. Every such name must exist
    /// in the Input Manager, or Unity throws.
    /// </summary>
    public static float PlayerControlerUpDown(int playerIndex)
    {
        return Input.GetAxisRaw(PlayerControlerStickAxisY + playerIndex);
    }

    public static float PlayerControlerLeftRight(int playerIndex)
    {
        return Input.GetAxisRaw(PlayerControlerStickAxisX + playerIndex);
    }

    /// <summary>
    /// Same suffixing for buttons, so PlayerControlerA(3) reads Fire1J3.
    /// </summary>
    public static bool PlayerControlerA(int playerIndex)
    {
        return Input.GetButtonDown(PlayerControlerButtonA + playerIndex);
    }

    public static bool PlayerControlerB(int playerIndex)
    {
        return Input.GetButtonDown(PlayerControlerButtonB + playerIndex);
    }

    public static bool PlayerControlerX(int playerIndex)
    {
        return Input.GetButtonDown(PlayerControlerButtonX + playerIndex);
    }

    public static bool PlayerControlerY(int playerIndex)
    {
        return Input.GetButtonDown(PlayerControlerButtonY + playerIndex);
    }
}
