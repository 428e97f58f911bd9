/*
 * Spawns enemies once at start, placing each prefab the configured number of times at random
 * points.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SpawnEnnemi : MonoBehaviour {

    public List<GameObject> ennemiPossible = new List<GameObject>();
    public List<int> nombreDeChaqueEnnemi = new List<int>();
    Vector3 emplacementPourProchainSpawn = new Vector3(1.0f, 0.6f, 1.0f);

    public float rayonDeLaZoneDeSpawn = 10.0f;

    void Start()
    {
        Invocation();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Invocation()
    {
        int indiceDansTableau = 0;
        foreach (GameObject ennemi in ennemiPossible)
        {
            // Counts are matched to prefabs by index, so nombreDeChaqueEnnemi needs at least as
            // many entries as ennemiPossible.
            for (int i = 0; i < nombreDeChaqueEnnemi[indiceDansTableau]; i++)
            {
                // Scaling by 100 and dividing back keeps the range: a radius of 10 gives x and z
                // in -10..10, a square at height 0.6.
                float x = Random.Range(-rayonDeLaZoneDeSpawn*100, rayonDeLaZoneDeSpawn*100);
                float z = Random.Range(-rayonDeLaZoneDeSpawn*100, rayonDeLaZoneDeSpawn*100);
                GameObject nouvelEnnemi = Instantiate(ennemi);
                nouvelEnnemi.transform.position = new Vector3(x / 100 , 0.6f  , z / 100);
            }
            indiceDansTableau += 1;
        }
    }
}
