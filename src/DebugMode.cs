using UnityEngine;


public class DebugMode : MonoBehaviour
{
    [SerializeField]
    private GameObject superDaddyPrefab;


    /// <summary>
    /// If the game was started from the menu, it means that we need to create the management prefab and its controllers.
    /// This is triggered in the SoulMode but only happens once anyways.
    /// </summary>
    void Awake()
    {
        // Creates the controller prefab only when no GameController exists yet, so loading the
        // scene again does not duplicate it.
        if (!FindObjectOfType<GameController>())
        {
            Instantiate(superDaddyPrefab);
        }


    }


    void Start()
    {

    }

    void Update()
    {

    }
}
