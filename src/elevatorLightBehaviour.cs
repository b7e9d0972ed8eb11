/*
 * Blinks a light sprite: lightOn shows frame 1 and then swaps frames every 0.7 seconds through a
 * self-rescheduling Invoke; lightOff cancels that and shows frame 0.
 */
using UnityEngine;


[RequireComponent(typeof(PackedSprite))]
public class elevatorLightBehaviour : MonoBehaviour {
	
	private bool on;
	private bool showing;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void lightOn()
	{
		// Cancels any pending blink first so repeated lightOn calls do not stack timers.
		CancelInvoke();
		on = true;
		showing = true;
		toggle(showing);
		Invoke("timeToggle", 0.7f);
	}
	
	public void lightOff()
	{
		CancelInvoke();
		on = false;
		showing = false;
		toggle(showing);
	}
	
	private void toggle(bool on)
	{
		GetComponent<PackedSprite>().PlayAnim(0);
		GetComponent<PackedSprite>().SetCurFrame((on) ? 1 : 0);
	}

	private void timeToggle()
	{
		showing = !showing;
		toggle(showing);
		Invoke("timeToggle", 0.7f);
	}

	private void OnDestroy()
	{
		CancelInvoke();
	}
}
