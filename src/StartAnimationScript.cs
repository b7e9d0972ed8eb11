/*
 * Plays an intro animation and sound the first time it starts, with building scrolling and the
 * main game turned off. Because played is static, any later Start goes straight to playGame. When
 * the animation stops, Update sets played and subscribes this object to touches on the playbutton
 * child. The first touch unsubscribes it and starts the game. playGame turns scrolling and the
 * game back on, detaches the main camera from its parent and disables the play button. It then
 * fades the audio to silence over two seconds before stopping it.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
[RequireComponent (typeof(Animation))]
public class StartAnimationScript : MonoBehaviour
{
	void Start ()
	{
		if(!played)
		{
			BuildingScrollBehaviour buildingScroll = (BuildingScrollBehaviour)FindObjectOfType(typeof(BuildingScrollBehaviour));
			buildingScroll.enabled = false;
			
			MainGameScript mainGame = (MainGameScript)FindObjectOfType(typeof(MainGameScript));
			mainGame.enabled = false;
			
			animation.Play();
			audio.Play();
		}
		else
		{
			playGame();
		}
	}
	
	void OnTouch (UnityInputDetectorTouch t)
	{
		transform.FindChild("playbutton").GetComponent<UnityInputDetectorBehaviour>().removeExternalListener(gameObject);
		playGame();
	}
	
	static private bool played = false;
	
	void Update()
	{
		if(played)
		{
			return;
		}
		
		if(!animation.isPlaying)
		{
			played = true;
			transform.FindChild("playbutton").GetComponent<UnityInputDetectorBehaviour>().addExternalListener(gameObject);
		}
	}
	
	void playGame()
	{
		Debug.Log("start game");
		BuildingScrollBehaviour buildingScroll = (BuildingScrollBehaviour)FindObjectOfType(typeof(BuildingScrollBehaviour));
		buildingScroll.enabled = true;
		
		MainGameScript mainGame = (MainGameScript)FindObjectOfType(typeof(MainGameScript));
		mainGame.enabled = true;
		
		Camera.mainCamera.transform.parent = null;
		
		disablePlayButton();
		
		iTween.AudioTo(gameObject, iTween.Hash("volume", 0, "time", 2, "oncomplete", "OnSoundFaded", "oncompletetarget", gameObject));
	}
	
	void OnSoundFaded()
	{
		audio.Stop();
	}
	
	void doDestroy()
	{
		GameObject.Destroy(gameObject);
	}
	
	void disablePlayButton()
	{
		PlayButtonBehaviour playButton = GetComponentInChildren<PlayButtonBehaviour>();
		playButton.disableButton();
	}
	
	void playHelicopterFlyInAnimation()
	{
		HelicopterSetBehaviour helicopter = (HelicopterSetBehaviour)FindObjectOfType(typeof(HelicopterSetBehaviour));
		helicopter.playFlyInAnimation();
	}
}
