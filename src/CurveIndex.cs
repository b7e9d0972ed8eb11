using UnityEngine;

/// <summary>
/// Holds a curve's original slot number, kept when the curve is replaced or rotated.
/// </summary>
public class CurveIndex : MonoBehaviour {
	public int curveIndex;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
