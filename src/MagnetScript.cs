/*
 * Moves a magnet body up and down to follow the WheelScript percentage and pulls nearby
 * rigidbodies toward itself. Its travel runs down from its starting y by the height of its box
 * collider, so a percentage of 0.5 targets the midpoint.
 */
using UnityEngine;

public class MagnetScript : MonoBehaviour
{
    private float maxY;
    private float minY;
    private WheelScript wheel;
    private float maxDepthY = -1e10f;
    private System.Collections.Generic.Dictionary<ObstructionScript, float> depths;
    
    private void Start()
    {
        maxY = transform.position.y;
        BoxCollider bc = (BoxCollider)collider;
        float bcSize = bc.bounds.max.y - bc.bounds.min.y;
        minY = maxY - bcSize;
        wheel = (WheelScript)FindObjectOfType(typeof(WheelScript));
    }
    
    private void FixedUpdate()
    {
        // A negative explosion force pulls every other rigidbody within 0.5 units toward the
        // magnet's centre, weakening with distance across a 2.5 radius.
        Collider[] colliders = Physics.OverlapSphere(transform.position, 0.5f);
        foreach (Collider c in colliders)
        {
            if (c.rigidbody == null)
                continue;
            if (c.rigidbody == rigidbody)
                continue;
            
            c.rigidbody.AddExplosionForce(-0.5f, transform.position, 2.5f, 0, ForceMode.Acceleration);
        }
    }
    
    private void Update()
    {
        float percentage = wheel.getPercentage();
        float percDist = percentage * (maxY - minY);
        float targetY = maxY - percDist;

        Vector3 myPos = transform.position;
        float targetVelocity = 0;
        float distanceFunction = Mathf.Abs(targetY - myPos.y);
        if (targetY < myPos.y)
        {
            // Speed is proportional to the remaining gap, so the magnet eases in: with a 0.02 s
            // frame and a 1-unit gap it moves at 2.88 units per second.
            targetVelocity = Time.deltaTime * -12 * 12 * distanceFunction;
        }
        else
        {
            targetVelocity = Time.deltaTime * 12 * 12 * distanceFunction;
        }
        
        Vector3 myVel = rigidbody.velocity; 
        myVel.y = targetVelocity;
        rigidbody.velocity = myVel;
        
        targetY = Mathf.Max(myPos.y, targetY);
    }
    
    private void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.GetComponent<ObstructionScript>() != null && !audio.isPlaying)
            audio.Play();
    }
}
