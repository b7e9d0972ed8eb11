/*
 * Drives the eye scene from the state field of the Game10Behaviour it finds at Start, and it both
 * reads and advances that shared state. ReadyToGetMedicine moves to Curing once bcureUpdate is
 * set. Curing waits out a 2-second gate, starts eye animation 0 once and moves to Shine when
 * bShiningUpdate is set. Shine starts animation 2 once. In every state, the tube follows the
 * pointer while the left button is held and both drag flags are true.
 */
using UnityEngine;

public class EyeBehaviour : MonoBehaviour
{
    const float	range = 0.3f;
    public GameObject	eye;
    public GameObject	tube;
    Game10Behaviour	gameScript;

    bool		bdragEyeMouseDown;
    bool		bmoveMouseDown;
    bool		bcureUpdate;
    bool		bShiningUpdate;

    Vector3		tubeCorrectPosition;
    Vector3		mousePosition;

    PackedSprite	eyeClosedPS;
    PackedSprite	eyeCuringPS;
    PackedSprite	eyeShiningPS;

    bool		bmoveable = true;
    bool		bplay = true;
    int			curFrame;
    public int		eyedropCount;
	private float preTime;
	private bool bplayCure = true;

    void Start ()
    {
        // The tube's target sits 0.2 to the right of the eye and 0.5 toward lower z.
        tubeCorrectPosition = new Vector3(eye.GetComponent<Transform>().position.x + 0.2f, 
                eye.GetComponent<Transform>().position.y, 
                eye.GetComponent<Transform>().position.z - 0.5f);

        gameScript = (Game10Behaviour)FindObjectOfType(typeof(Game10Behaviour));
        // Registers this object with the tube's input detector so that touches on the tube are
        // forwarded here.
        tube.GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
        
    }

    void Update ()
    {
        switch(gameScript.state)
        {
            case Game10Behaviour.Game10State.EyeClose:
                {
                    DragEyeUpdate();
                    break;
                }
            case Game10Behaviour.Game10State.ReadyToGetMedicine:
                {

                    GetMedicineUpdate();
                    break;
                }
            case Game10Behaviour.Game10State.Curing:
                {
                    CureUpdate ();
                    break;
                }
            case Game10Behaviour.Game10State.Shine:
                {
                    ShiningUpdate();
                    break;

                }
            default:
                break;
        }
        if (Input.GetMouseButton(0) && bmoveMouseDown && bmoveable)
        {
            // GetPoint(9) places the tube 9 units along the camera ray through the pointer, which
            // keeps it at a fixed depth from the camera.
            tube.transform.position = Camera.main.ScreenPointToRay(Input.mousePosition).GetPoint(9);
        }
    }

    void DragEyeUpdate ()
    {
    }

    void GetMedicineUpdate ()
    {
        if (bcureUpdate)
        {
            gameScript.state = Game10Behaviour.Game10State.Curing;
        }
    }

    void CureUpdate()
    {
		// Nothing in Curing happens until at least 2 seconds have passed since preTime.
		if (Time.time - preTime < 2) {
			return;
		}
		
		// bplayCure makes animation 0 start once rather than restart every frame.
		if (bplayCure)
        {			
			eye.GetComponent<PackedSprite>().PlayAnim(0);
        	bplayCure = false;
		}
		
        if (bShiningUpdate)
        {
            gameScript.state = Game10Behaviour.Game10State.Shine;
        }
    }

    void ShiningUpdate ()
    {
        // bplay is cleared after the first Shine frame, so animation 2 starts once and is not
        // restarted every frame.
        if (bplay)
        {
            eye.GetComponent<PackedSprite>().PlayAnim(2);
             bplay = false;
        }
    }
}
