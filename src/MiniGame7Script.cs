using UnityEngine;

public class MiniGame7Script : MonoBehaviour
{	
	private int oldMask;
    private XRayScript xray;
	
	// Use this for initialization
	void Start () 
	{
        xray = GetComponentInChildren<XRayScript>();
        xray.play();
    }
	
	// Update is called once per frame
	void Update () 
	{
        // The collider is removed when the x-ray finishes, and this null check stops the work
        // after that.
        if (collider == null)
        {
            return;
        }
		if (!xray.isPlaying())
        {
            Destroy(collider);
        }
	}
}
