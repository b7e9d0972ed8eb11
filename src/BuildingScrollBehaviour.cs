using UnityEngine;

/// <summary>
/// Drags the camera vertically between four stories and snaps it to the nearest one on release.
/// </summary>
public class BuildingScrollBehaviour : MonoBehaviour {
    /// <summary>
    /// Static, so it is shared by every instance; it is set during GoToStair(int, float) and
    /// cleared when the tween completes, and input is ignored meanwhile.
    /// </summary>
    public static bool lockedNow = false;

    const int storyCount = 4;
    private enum State {
        CHECKING,
        DRAGGING,
        ANIMATING,
        NONE
    };

    State state;
    float oneUnit;
    // story of the level, starts from the bottom
    int currentStory;
    // last camera pos limit
    float lastY;

    Vector3 targetPos;

    State lastState;

    float startY;

    MainGameScript main;

    float camSpeed;

    float startCamY;

    bool draggingTrash;

    public int story
    {
        get { return currentStory;}
    }

	// Use this for initialization
	void Start () {
        lockedNow = false;
        state = State.NONE;
        targetPos = Vector3.zero;

        currentStory = 0;

        // Calculate the one unit of y which is ~30 for normal building
        oneUnit = transform.root.Find("floor1").renderer.bounds.size.y;

        main = FindObjectOfType(typeof(MainGameScript)) as MainGameScript;

	}

    public bool isDragging()
    {
        return state == State.DRAGGING;
    }
	
	// Update is called once per frame
	void Update () {
        // Input is ignored while a locked camera move is running or while a book is shown.
        if (lockedNow) {
            return;
        }

        if (BookScript.isPresent()) {
            return;
        }

        // Check if the dragging is useless
        if (TrashPieceScript.isPieceIsBeingDragged()) {
            draggingTrash = true;
            return;
        }

        // Are we recently dragging trash?
        if (draggingTrash) {
            // After a trash drag ends, the rest of that press is consumed so the building does not
            // scroll.
            if (Input.GetMouseButton(0)) {
                // Still dragging
                return;
            }
            draggingTrash = false;
        }

        // NONE or ANIMATING goes to CHECKING on press; CHECKING goes to DRAGGING past the
        // threshold, or back to the earlier state on release.
        switch (state) {
            case State.NONE:// Default state
                if (Input.GetMouseButton(0)) {
                    // Store the last state
                    startY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
                    startCamY = Camera.main.transform.position.y;
                    lastState = State.NONE;
                    state = State.CHECKING;
                }
                break;

            case State.CHECKING://Check if the drag scrolls the screen or  not
                if (Input.GetMouseButton(0)) {
                    float newY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
                    // Calculate changes
                    float changeY = newY - startY;



                    // Check if y is the story
                    lastY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;

                    // Check if changes are more than a threshold
                    if (Mathf.Abs(changeY) > 0.04F) {
                        // A real drag cancels any camera tween in progress, so the drag takes over
                        // from a running snap.
                        iTween.Stop();
                        lastState = state;
                        state = State.DRAGGING;
                    }
                }
                else{
                    // A tap too short to drag returns to the state held before CHECKING.
                    state = lastState;
                    lastState = State.CHECKING;
                }
                break;

            case State.DRAGGING://Dragging the world itself
                if (Input.GetMouseButton(0)) {
                    Vector3 c = Camera.main.transform.position;
                    Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // Calculate the difference and apply it to delta y
                    c.y -= mouse.y - lastY;
                    // Limit the drag 
                    if (c.y < 0) {
                        c.y = 0;
                    }
                    else if (c.y > oneUnit * 3) {
                        c.y = 3 * oneUnit;
                    }

                    Camera.mainCamera.transform.position = c;
                    // Calculate from raw
                    lastY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
                }
                else {//After dragging
                    //calculate the closest
                    Vector3 newPos = Camera.mainCamera.transform.position;

                    float diff = newPos.y - startCamY;

                    // Calculate the direction of drag
                    if (diff > 0.1F * oneUnit) {
                        newPos.y += oneUnit * 0.5F;
                    }
                    else if (diff < -0.1F * oneUnit) {
                        newPos.y -= oneUnit * 0.5F;
                    }
                    // Calculate the delta position in working story
                    currentStory = Mathf.RoundToInt(newPos.y / oneUnit);
                    // Clamped to 0..3, matching storyCount 4.
                    currentStory = Mathf.Max(0, currentStory);
                    currentStory = Mathf.Min(3, currentStory);
                    GoToStair(currentStory);
                }

                break;

            case State.ANIMATING: // Release Camera
                if (Input.GetMouseButton(0)) {
                    startY = Camera.main.ScreenToWorldPoint(Input.mousePosition).y;
                    startCamY = Camera.main.transform.position.y;
                    lastState = state;
                    state = State.CHECKING;
                }
                else {
                }
                break;
        }
	}

    void OnAnimationDone() {
        lockedNow = false;
        iTween.Stop(Camera.mainCamera.gameObject);
        lastState = State.ANIMATING;
        state = State.NONE;
    }

    /// <summary>
    /// The locking variant: input is blocked until OnAnimationDone. The one-argument overload does
    /// not lock and always takes 1 second.
    /// </summary>
    public void GoToStair(int story, float time) {
        lockedNow = true;
        currentStory = story;
        // Calculate the target pos
        Vector3 targetPos = Camera.mainCamera.transform.position;
        targetPos.y = currentStory * oneUnit;
        MoveCameraTo(targetPos, time);
    }

    public void GoToStair(int story) {
        // Calculate the target pos
        currentStory = story;
        Vector3 targetPos = Camera.mainCamera.transform.position;
        targetPos.y = currentStory * oneUnit;
        MoveCameraTo(targetPos, 1);
    }

    void MoveCameraTo(Vector3 p, float time) {
        iTween.MoveTo(Camera.mainCamera.gameObject,
            iTween.Hash(
            "position", p,
            "time", time,
            "oncomplete", "OnAnimationDone",
            "oncompletetarget", gameObject
            ));

        // Set after starting the tween; a press during the move starts a new CHECKING.
        state = State.ANIMATING;
    }
}
