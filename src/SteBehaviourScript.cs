/*
 * The first Update asks the hand animation to present the stethoscope. The first touch hides the
 * hand, stops further touches, restores the original parent and sets outOfHand, which
 * Game4Behaviour polls to start checking.
 */
using UnityEngine;

public class SteBehaviourScript : MonoBehaviour {
	
	private bool isShow;
	public bool outOfHand;
	private Transform oldParent;
	
	private HandAnimationBehaviour h;
	
	void Start() {
		oldParent = transform.parent;
		isShow = false;
		h = FindObjectOfType (typeof(HandAnimationBehaviour)) as HandAnimationBehaviour;
		GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		outOfHand = false;
	}
	
	void OnTouch(UnityInputDetectorTouch t) {
		// The listener is removed so that only the first touch counts.
		GetComponent<UnityInputDetectorBehaviour>().removeExternalListener(gameObject);
		h.HideHand ();

		transform.parent = oldParent;
		outOfHand = true;

		GetComponent<PackedSprite>().PlayAnim(0);
		GetComponent<PackedSprite>().SetAnchor(SpriteRoot.ANCHOR_METHOD.UPPER_LEFT);
	}

	void Update() {
		if (!isShow) {
			h.ShowAnItem(gameObject);
			isShow = true;
		}
	}
}
