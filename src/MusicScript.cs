/*
 * Keeps one persistent music object that cross-fades between the main clip and a random mini-game
 * clip. Each change adds a new looping AudioSource at volume 0. Update raises the new source to
 * 0.25 and fades the previous one to 0 before destroying it. Calls made before Start only store
 * the clip, and Start then plays it.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicScript : MonoBehaviour {

	public List<AudioClip> miniGameClips;
	public AudioClip mainClip;
	private AudioClip currentClip;
	private AudioSource currentSource;
	private AudioSource oldSource;
	private bool inited;

	void Start () {
		inited = true;
		DontDestroyOnLoad(gameObject);
		if(currentClip!=null) tryPlay();
	}

	public void playMainMusic(){
		currentClip = mainClip;
		tryPlay();
	}
	public void playMiniMusic(){
		int randIndex = Mathf2.BetterRandomInt(0, miniGameClips.Count-1);
		currentClip = miniGameClips[randIndex];
		
		tryPlay();
	}

	void tryPlay(){
		if(!inited) return;
		// A source still fading out from an earlier change is dropped.
		if(oldSource) Destroy(oldSource);
		oldSource = currentSource;
		if(oldSource!=null){
			oldSource.loop = false;
		}
		Debug.Log("music change: "+oldSource);
		currentSource = gameObject.AddComponent<AudioSource>();
		currentSource.loop = true;
		currentSource.playOnAwake = false;
		currentSource.volume = 0f;
		currentSource.clip = currentClip;
		currentSource.Play();
	}

	void Update(){
		// MoveTowards with Time.deltaTime changes volume by 1 per second, so fading in to 0.25
		// takes about a quarter second.
		if(currentSource&&currentSource.volume!=.25f){
			currentSource.volume  = Mathf.MoveTowards(currentSource.volume, .25f, Time.deltaTime);
		}
		if(oldSource){
			if(oldSource.volume!=0){
				Debug.Log("lowering volume");
				oldSource.volume = Mathf.MoveTowards(oldSource.volume, 0, Time.deltaTime);
			} else {
				Destroy(oldSource);
				oldSource = null;
			}
		}
	}


}
