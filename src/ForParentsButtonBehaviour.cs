/*
 * Toggles an in-app web view from a tap on this button. Opening it hides the start screen, plays
 * the button's sprite animation, builds a page address from the system language name and device
 * model, and sets a top margin before showing the view. Closing it reverses this and loads a blank
 * page. Scrolling and the play button's collider follow the view's visibility. The collider's
 * earlier state is remembered, so it is switched back on only if it was on before.
 */
using UnityEngine;
using System;

public class ForParentsButtonBehaviour : MonoBehaviour {
	
	string lanagugeString;
	
	/// <summary>
	/// Set when the play button is switched off: it is true if the collider was enabled at that
	/// moment, so enablePlayButton(true) restores the collider only in that case.
	/// </summary>
	bool playButtonWasDisabled;
	// Use this for initialization
	void Start () {
		WebMediator.Install();
	}
	
	
	// Update is called once per frame
	void Update () {

	
	}
	
	void OnTouch (UnityInputDetectorTouch t) {
		// Taps do nothing while a loading screen exists, and a closed view stays closed while the
		// building scroll is locked.
		if (LoadingScreenScript.isInstanceNull()) { //若不是loadingscreen了
			if (WebMediator.IsVisible()) {
				// web 介面可視化
				DeactivateWebView();
			} else {
				if(!BuildingScrollBehaviour.lockedNow)
					ActivateWebView();
			}
			
			// Visibility is read again after the toggle, so scrolling and the play button follow
			// the new state rather than the old one.
			enableScrolling(!WebMediator.IsVisible());
			enablePlayButton(!WebMediator.IsVisible());
			
		}
	}
	
	void enableScrolling(bool scrollEnabled){
		BuildingScrollBehaviour bsb = (BuildingScrollBehaviour) FindObjectOfType(typeof(BuildingScrollBehaviour));
		bsb.enabled = scrollEnabled;
	}
	
	void enablePlayButton(bool buttonEnabled){
		PlayButtonBehaviour pb = (PlayButtonBehaviour) FindObjectOfType(typeof(PlayButtonBehaviour));
		BoxCollider playButton = pb.GetComponent<BoxCollider>();
		if (buttonEnabled && playButtonWasDisabled) {
			playButton.enabled = true;
		} else if (!buttonEnabled) {
			if (playButton.enabled == true) {
				playButtonWasDisabled = true;
			} else {
				playButtonWasDisabled = false;
			}
			
			pb.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	void ActivateWebView() {
		
		setScreenEnabled(false);
		
		GetComponent<PackedSprite>().PlayAnim(0);
		
		Debug.Log(Application.systemLanguage); //SystemLanguage.English
				
		LanguageSetup();
		
		// On platforms other than iPhone and Android the model stays empty, and spaces are
		// stripped from it before it goes into the address.
		string deviceModel = string.Empty;;
		
		switch(Application.platform)
		{
			case     RuntimePlatform.IPhonePlayer:
				deviceModel = iPhoneSettings.generation.ToString();
				break;
				
			case     RuntimePlatform.Android:
				deviceModel = SystemInfo.deviceModel;
				break;
			
		}
		
		string nativeUrl = "http://gameserver.example:8080/gameserver/Helper.action?letter&gid=3&language=" + lanagugeString + "&pid=" + deviceModel.Replace(" ", "") ;
		
		Debug.Log("URL: " + nativeUrl);
		
		WebMediator.LoadUrl(nativeUrl);
		
		CalculateAspectRatio(Screen.width, Screen.height);
		
	    WebMediator.Show();
	}
	
	void DeactivateWebView() {
		
		
		setScreenEnabled(true);
		
		GetComponent<PackedSprite>().StopAnim();
		
		WebMediator.Hide();
		
		//switch back
		WebMediator.LoadUrl("about:blank");
		
		
	}
	
	
	void setScreenEnabled(bool screenEnabled){
		GameObject go = GameObject.Find("startanimation/screen");

		if (go == null) {
			return;
		}

		Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
		
		foreach (Renderer r in renderers) {
			// On re-enable, the loading image stays hidden, and so does the promotion image until
			// its script reports hasLoaded; on disable, every renderer is switched off.
			if( (r.gameObject.name == "loadingImage" && screenEnabled) || (r.gameObject.name == "promotionImage" && !go.GetComponent<screenPromotionScript>().hasLoaded && screenEnabled)) {
				continue;
			} else {
				r.enabled = screenEnabled;	
			}
			
		}

		BoxCollider c = go.GetComponent<BoxCollider>();
		c.enabled = screenEnabled;
	}
	
	void LanguageSetup(){
		lanagugeString = Application.systemLanguage.ToString();
	}
	
	
	void CalculateAspectRatio(float x,float y){
		// Width over height above 1 sets isPort, and Android always clears it; e.g. 2048x1536 on
		// iPhone gives 1.33, so true. The top margin is 13% of screen height, e.g. 1536 gives
		// RoundToInt(199.68) = 200.
		bool isPort = false;
	    float ar = x/y; 
	    if (ar > 1) {
	        isPort = true; 
	    } 
	    
	    // ipad 3 報long port
	    
	    if(Application.platform == RuntimePlatform.Android)
	    {
	    	 isPort = false; 
	    }
		
		WebMediator.SetMargin(0 , Mathf.RoundToInt(Screen.height * 0.13f), 0, 0, isPort);
	}


}
