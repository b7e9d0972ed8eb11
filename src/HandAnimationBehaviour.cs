/*
 * Shows an item held in a child "hand" using the legacy Animation component. ShowAnItem reparents
 * the item to the hand and plays "HandAnimation" from the start. OnAnimationInDone freezes every
 * clip, saves the reached time as handOutTime and arms random "handShake" plays. HideHand resumes
 * "HandAnimation" from handOutTime, and OnAnimationOutDone clears the flags so another item can be
 * shown. A hide requested mid-animation is deferred through hideAfterIn, and one random sound
 * plays after the item leaves the hand.
 */
using UnityEngine;


public class HandAnimationBehaviour : MonoBehaviour
{
    GameObject hand, item;
    private bool shown = false;
    private bool inAnimation = false;
    private Transform oldTransform;
	private bool playOnItemRemoved = false;
	
	AudioSource[] audio;
	
    // Use this for initialization
    void Start()
    {
		audio = GetComponents<AudioSource>();
		
		foreach (AudioSource a in audio) {
			a.Stop();	
		}
		
        hand = transform.FindChild("hand").gameObject;

        animation.Stop();
        inAnimation = false;

		// float.MaxValue keeps Update from shaking until OnAnimationInDone schedules the first
		// shake.
		nextShakeTime = float.MaxValue;

        // ShowAnItem may store the item and then return early when hand is not yet found; this
        // retries that request once hand exists.
        if (item)
            ShowAnItem(item);
    }

    float nextShakeTime;

    void setNextShakeTime()
    {
        // The next shake comes 2 to 7 seconds from now.
        nextShakeTime = Time.time + 2 + Random.Range(0.0f, 5.0f);
    }

    void playAnimation(string name, float time)
    {
        // The named clip runs from the given time at speed 1, and every other state is frozen at
        // speed 0.
        animation.Play(name, PlayMode.StopAll);
        foreach (AnimationState a in animation)
        {
            if (a.clip.name == name)
            {
                a.time = time;
                a.speed = 1;
            }
            else
            {
                a.speed = 0;
            }
        }
    }

    void Update()
    {
		if (Time.time >= nextShakeTime) {
			setNextShakeTime();
			
			playAnimation("handShake", 0);
		}

        // The item counts as taken once its parent is no longer the hand; playSound clears the
        // flag, so the sound plays only once per item.
        if (playOnItemRemoved && item.transform.parent != hand.transform)
            playSound();
    }
	
	void playSound() {
		AudioSource audioToPlay = audio[Mathf2.BetterRandomInt(0, audio.Length-1)];
		audioToPlay.Play();
		
		playOnItemRemoved = false;
	}

    public bool ReadyForShow()
    {
        // ShowAnItem ignores requests while an item is shown or the hand is animating.
        return (!inAnimation && !shown);
    }
	
	float handOutTime;

    public void ShowAnItem(GameObject instance)
    {
        Debug.Log("show hand");
        if (!ReadyForShow())
        {
            return;
        }
        item = instance;

        if (hand == null)
        {
            return;
        }

        hideAfterIn = false;

        oldTransform = item.transform.parent;
        item.transform.parent = hand.transform;
        item.transform.localPosition = Vector3.zero;
        item.transform.localRotation = Quaternion.identity;

        shown = true;
        inAnimation = true;
        playAnimation("HandAnimation", 0);
    }

    Vector3 waitPosition;

    private void OnAnimationInDone()
    {
		setNextShakeTime();
		
		playOnItemRemoved = true;
		
        waitPosition = item.transform.position;

        foreach (AnimationState a in animation)
        {
            a.speed = 0;
            // Each state's time overwrites handOutTime, so the value kept is the time of the last
            // state enumerated.
            handOutTime = a.time;
        }
        inAnimation = false;

		if (hideAfterIn) {
			HideHand();
		}
    }

    private void OnAnimationOutDone()
    {
        animation.Stop();
        inAnimation = false;
        shown = false;
    }

	bool hideAfterIn = false;
	
    public void HideHand()
    {
        // While the in-animation runs, the hide is only recorded; OnAnimationInDone performs it
        // when that animation finishes.
        if (inAnimation)
        {
            hideAfterIn = true;
            return;
        }
        Debug.Log("hide hand");
        nextShakeTime = float.MaxValue;
        playAnimation("HandAnimation", handOutTime);
    }

}
