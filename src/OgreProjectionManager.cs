/*
 * Displays a given number of projections taken from an object pool.
 */
using UnityEngine;
using System.Collections;

public class OgreProjectionManager : MonoBehaviour {

    [SerializeField]
    private ObjectPoolScript _objectPoolScript;
	
	void Start ()
    {
	}

	public void Project(int nbProjection)
    {
        for (int i = 0; i < nbProjection; ++i)
        {
            // Display activates each object, so the next pool request returns a different one; a
            // null from the pool throws here.
            OgreProjection projectionToReset = _objectPoolScript.GetPooledObject().GetComponent<OgreProjection>();
            projectionToReset.Display();
        }
    }

    public IEnumerator FadeCoroutine(CanvasRenderer projectionToFade)
    {
		return null;
    }
	
}
