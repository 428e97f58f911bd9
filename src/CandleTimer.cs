using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Splits the level time into equal steps, one per candle object, shows one at a time and lowers
/// the cloche when time runs out.
/// </summary>
public class CandleTimer : MonoBehaviour
{
    //provides to the candle timer a reference on the cloche
    public Cloche clocheScript;

    private float _candleTimer;

    private float _lvlDuration;
    private bool _go;
    
    //the number of how may many bougie we need to burn
    private int currentState; //current number of state

    //number of second before we have to turn off bougie
    private float step;
    [SerializeField]
    private List<GameObject> candleStates;

    public void InitCandleTimer(float lvlDuration)
    {
        _lvlDuration = lvlDuration;
        _candleTimer = lvlDuration;
        // With 45 seconds and 3 states, each state lasts 15 seconds. An empty list divides by zero
        // and then fails on index 0.
        step = lvlDuration / candleStates.Count;
        _go = true;
        currentState = 1;
        candleStates[0].SetActive(true);
    }

    /// <summary>
    /// Every re-enable restarts a 45 second level, so the duration passed by other callers is
    /// overwritten here.
    /// </summary>
    public void OnEnable()
    {
        InitCandleTimer(45);
    }

    private void Update()
    {
        if (_go)
        {
            if (_candleTimer > 0)
            {
                _candleTimer -= Time.deltaTime;
                // State n ends once remaining time drops below duration minus n steps, e.g. 30 s
                // left with 15 s steps ends state 1.
                if (_candleTimer < _lvlDuration - currentState * step)
                {
                    candleStates[currentState - 1].SetActive(false);                    
                    // The last state is hidden and shown again in the same frame, so it stays
                    // visible until the timer reaches zero.
                    if (currentState == candleStates.Count)
                    {
                        candleStates[candleStates.Count - 1].SetActive(true);
                    }
                    else
                    {
                        currentState++;
                        candleStates[currentState - 1].SetActive(true);
                    }
                }
            }
            else
            {
                candleStates[candleStates.Count-1].SetActive(false);
                _go = false;
                gameObject.SetActive(false);
                // The timer object is deactivated before the cloche is asked to come down, so
                // Update stops running here.
                clocheScript.ClocheDown();
            }
        }
    }
}
