/*
 * Keeps its game object alive across scene loads through DontDestroyOnLoad.
 */
using UnityEngine;

public class PersistentObject : MonoBehaviour {
    private int _nbPlayers;
    public bool OgreIsPlayer;

    // Use this for initialization
    void Awake () {
        DontDestroyOnLoad(gameObject);
	}
}
