/*
 * Gives each obstruction a distinct random sprite frame, and shakes it with a sound when it rests
 * near the magnet.
 */
using UnityEngine;

public class ObstructionScript : MonoBehaviour
{
    private MagnetScript magnet;
    private BoxCollider bc;
    private bool stuck;
    private Vector3 origPosition;
    private float gravity;
    
    private float shakeDistance = 1.5f;
    private float attachDistance = 0.7f;

    private bool frameSet = false;
    
    private void Start()
    {
        origPosition = transform.position;
        bc = (BoxCollider)collider;
        magnet = (MagnetScript)FindObjectOfType(typeof(MagnetScript));
        Vector3 max = bc.bounds.max;
		// The first instance to start sets frames for all obstructions and marks each one
		// frameSet, so later Start calls skip this block.
		if( !frameSet )
		{
			ObstructionScript[] os = (ObstructionScript[])FindObjectsOfType(typeof( ObstructionScript ));
			PackedSprite tempPS = null;
			foreach( ObstructionScript o in os )
			{
				tempPS = o.transform.GetComponentInChildren<PackedSprite>();
				tempPS.PlayAnim( 0 );
				tempPS.StopAnim();
			}
			// The frame count comes from the last obstruction's sprite; numList holds 0 to
			// count-1, and removing each picked entry keeps frames from repeating.
			int animCount = tempPS.GetCurAnim().GetFrameCount();
			System.Collections.Generic.List<int> numList = new System.Collections.Generic.List<int>();
			while( numList.Count < animCount )
			{
				numList.Add( numList.Count );
			}
			foreach( ObstructionScript o in os )
			{
				tempPS = o.transform.GetComponentInChildren<PackedSprite>();
				int index = Mathf2.BetterRandomInt( 0, numList.Count-1 );
				Debug.Log( "picked "+numList[index]+" "+index+" "+numList.Count );
				tempPS.SetCurFrame( numList[index] );
				o.frameSet = true;
				numList.RemoveAt( index );
			}
		}
    }
    
    private void Update()
    {

        Vector3 distanceVector = magnet.transform.position - transform.position;
        float distance = distanceVector.magnitude;
        Vector3 myPos = transform.position;
        if (distance < attachDistance)
        {
        }
        else if (distance < shakeDistance)
        {
        }
        // Shakes only between 0.495 and 1.5 units from the magnet, and only when the body is
        // nearly at rest and not already animating, so a moving obstruction does not shake.
        if (distance < shakeDistance && distance > (shakeDistance * 0.33f))
        {
            if (rigidbody.velocity.magnitude < 0.1f && !animation.isPlaying)
            {
                if (!audio.isPlaying)
                {
                    audio.Play();
                }
                animation.Play();
            }
        }
    }
}
