using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{

    float timer;
    // Use this for initialization
    void Start()
    {
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // Input is ignored for the first 2 seconds so a held key does not skip the screen.
        if (Input.anyKeyDown && timer > 2)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            // The flag is static, so it has to be cleared or the reloaded scene would open on game
            // over.
            GameController.gameOver = false;
        }
    }
}
