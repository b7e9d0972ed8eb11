/*
 * Starts the cloudAnimation clip at a random time within its length.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    private float nextAnimationTime = 0.0f;

	// Use this for initialization
	void Start ()
    {
        animation[ "cloudAnimation" ].time = UnityEngine.Random.Range( 0, animation[ "cloudAnimation" ].length );
	}
}
