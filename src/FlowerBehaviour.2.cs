/*
 * Pushes a physics-driven flower around during the Game8Behaviour miniGame phase, either toward
 * the pointer or by changes in device tilt, and lets other code return its face sprite to the
 * static frame. Movement runs only from FixedUpdate, which reads the game's state on every physics
 * step and picks one movement method. Start must already have found the Game8Behaviour, because
 * FixedUpdate reads it without a check.
 */
using UnityEngine;

public class FlowerBehaviour : MonoBehaviour
{
    /// <summary>
    /// Scale for the tilt and editor forces; the pointer force uses moveForceMultiplier instead.
    /// </summary>
    private const float movingUnit = 2.0f;

    private bool isEditor;
    private Game8Behaviour gameScript;
    private Vector3 directionForce;
    
    private float moveForceMultiplier = 0.4f;
    private void Start() 
    {                     
        gameScript = FindObjectOfType(typeof(Game8Behaviour)) as Game8Behaviour;
        
        directionForce = Vector3.zero;
    }
    
    public void smile()
    {
        transform.FindChild("face").gameObject.GetComponent<PackedSprite>().RevertToStatic();
    }
    
    private void FixedUpdate()
    {
        if(gameScript.state != Game8Behaviour.Game8State.miniGame)
            return;
        // A single touch steers toward the finger; any other touch count falls through to tilt
        // unless isEditor is set.
        if(Input.touchCount == 1)
        {
            moveFlowerToMouse();
        }
        else if(isEditor)
        {
            moveFlowerToMouse();
        }
        else
        {
            MoveFlowerByTilt();
        }
    }
    
    private void Update()
    {
    }
    
    private void moveFlowerToMouse()
    {
        if(Input.GetMouseButton(0))
        {
            Vector3 mousePosition = getCurrentMousePosition();
            Vector3 flowerPosition = gameObject.transform.position;
            // Normalizing gives a force of fixed size 0.4 whatever the distance, so the flower is
            // pushed equally hard whether the pointer is near or far.
            Vector3 distanceVector = (mousePosition - flowerPosition).normalized * moveForceMultiplier;
            gameObject.rigidbody.AddForce(distanceVector);
        }
    }
    
    private Vector3 getCurrentMousePosition()
    {
        float mouseX = Input.mousePosition.x;
        float mouseY = Input.mousePosition.y;
        // The absolute camera z is passed as the depth at which the screen point is unprojected.
        float worldDepth = Mathf.Abs( Camera.main.transform.position.z );
        Vector3 mousePos = Camera.main.ScreenToWorldPoint( new Vector3( mouseX, mouseY, worldDepth ) );
        float depth = gameObject.transform.position.z;
        mousePos = new Vector3( mousePos.x, mousePos.y, depth ); //set back to game depth
        return mousePos;
    }

    private void MoveFlowerByTilt()
    {
        Vector3 oldDirection = directionForce;
        directionForce.x = -Input.acceleration.y;
        directionForce.y = Input.acceleration.x;
        directionForce.z = 0;
        // Clamped to unit length so a hard tilt cannot exceed movingUnit; for example, a previous
        // tilt of (0.1, 0) and a new one of (0.3, 0) push with (0.2, 0) * 2 = (0.4, 0).
        if (directionForce.sqrMagnitude > 1)
            directionForce.Normalize();
        // Only the change in tilt since the last step is applied, so holding the device still adds
        // no further force; the tilt itself is kept for the next step.
        directionForce += -oldDirection;
        rigidbody.AddForce(directionForce * movingUnit);
        directionForce += oldDirection;
    }

    private void MoveFlowerInEditor()
    {
        Vector3 position = transform.position;
        float xRate = 0.0f;
        float yRate = 0.0f;
        // xRate and yRate become the pointer's offset from screen centre as a fraction of screen
        // size, from -0.5 to 0.5; at 75% of the width xRate is 0.25 and the x force is 0.5.
        if (Input.mousePosition.x / Screen.width < 0.5f)
            xRate = -(0.5f - Input.mousePosition.x / Screen.width);
        else
            xRate = (Input.mousePosition.x / Screen.width - 0.5f);

        if (Input.mousePosition.y / Screen.height < 0.5f)
            yRate = -(0.5f - Input.mousePosition.y / Screen.height);
        else
            yRate = (Input.mousePosition.y / Screen.height - 0.5f);

        position.x += movingUnit * xRate;
        position.y += movingUnit * yRate;

        rigidbody.AddForce(new Vector3(movingUnit*xRate, movingUnit*yRate, 0f));
    }
}
