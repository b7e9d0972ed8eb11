using UnityEngine;

[RequireComponent(typeof(PackedSprite))]
public class flowerBehaviour : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// Animation 0 is played and held on frame 1.
	/// </summary>
	public void flowerBloom()
	{
		this.GetComponent<PackedSprite>().PlayAnim(0);
		this.GetComponent<PackedSprite>().SetCurFrame(1);
	}

}
