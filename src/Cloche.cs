/*
 * Animates a cover that rises from its starting height and deactivates itself once above 10 units.
 * When ClocheDown is called, the cover becomes active again, descends back to the starting height
 * and then starts a screen fade whose callback loads the next level. Up and Down are independent
 * flags checked each frame, and the cover moves at 10 units per second.
 */
using UnityEngine;

public class Cloche : MonoBehaviour
{
    private float originalHeight;
    private Transform clocheTransform;


    private bool Up = false;
    private bool Down = false;

    //modify cloche height
    private float disappearHeight = 10f;

    private float clocheMoveSpeed = 10f;

    private void Start()
    {
        clocheTransform = gameObject.GetComponent<Transform>();

        Up = true;
        originalHeight = clocheTransform.position.y;
    }

    public void ClocheDown()
    {
        Down = true;
        gameObject.SetActive(true);
    }

    private void Update()
    {
        if (Up == true)
        {
            if(clocheTransform.position.y <= disappearHeight)
            {
                clocheTransform.Translate(Vector3.up * Time.deltaTime * clocheMoveSpeed);            
            }
            else
            {
                Up = false;
                gameObject.SetActive(false);
            }
        }


        if (Down == true)
        {          
            if(clocheTransform.position.y > originalHeight)
            {
                clocheTransform.Translate(-Vector3.up * Time.deltaTime * clocheMoveSpeed);
            }
            else
            {
                Down = false;
                GameController.Instance.FadeScreen.FadeOut(1, false, () => {
                    GameController.Instance.LoadNextLevel();
                });
            }
        }
    }
}
