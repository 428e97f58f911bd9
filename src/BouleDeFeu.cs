using UnityEngine;

public class BouleDeFeu : MonoBehaviour {

    private float tempsNaissance;
    /// <summary>
    /// Moves along local X at 10 units per second and removes itself after 5 seconds since level
    /// load.
    /// </summary>
    private Vector3 deplacement = new Vector3(10, 0, 0);

    // Use this for initialization
    void Start () {
        tempsNaissance = Time.timeSinceLevelLoad;
    }
	
	// Update is called once per frame
	void Update () {
        transform.Translate(deplacement * Time.deltaTime);
        if (Time.timeSinceLevelLoad - tempsNaissance > 5)
        {
            Destroy(gameObject);
        }
    }
}
