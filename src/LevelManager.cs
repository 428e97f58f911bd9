using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Has no behaviour yet.
/// </summary>
public class LevelManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
