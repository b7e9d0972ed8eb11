/*
 * Sets the liquid's y scale in proportion to a degree value and moves liquidTop to the liquid's
 * top edge. Start calibrates unitScale from the liquid's initial scale and height and shows 42.
 */
using UnityEngine;

public class ThermometerBehaviour : MonoBehaviour {
	
	const float degreePixels = 0.024212532f;
	
	float initScaleY, initHeight;
	float unitScale;
	
	// Use this for initialization
	void Start () {
		initScaleY = transform.Find("liquid").localScale.y;
		initHeight = transform.Find("liquid").renderer.bounds.size.y;
		// unitScale converts degrees to scale: with initScaleY 1 and initHeight 2, it is half of
		// degreePixels.
		unitScale = initScaleY / initHeight * degreePixels;
		
		SetDegree(42);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetDegree(float d) {
		// the 42 degree is the height
		Vector3 tmp = transform.Find("liquid").localScale;
		tmp.y = d * unitScale;
		transform.Find("liquid").localScale = tmp;
		
		tmp = transform.Find("liquidTop").localPosition;
		tmp.y = transform.Find("liquid").localPosition.y + transform.Find("liquid").renderer.bounds.size.y;
		transform.Find("liquidTop").localPosition = tmp;
	}
}
