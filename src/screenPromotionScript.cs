/*
 * Shows a promoted image fetched over HTTP and opens its link on touch. Start builds a query from
 * gameId and a platform ID, which is the iPhone generation or the Android device model with spaces
 * removed. If no texture is cached yet, Start sends the query while a loading animation plays.
 * WaitForRequest handles both requests: while IsSetup is true, the reply is parsed as XML for the
 * image and link URLs, and a second request then loads the image into the static texture. Any
 * request error destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class screenPromotionScript : MonoBehaviour {
	
	public int gameId;
	public string urlImage;
	public bool hasLoaded;
	
	static string urlLink;
	static Texture2D texture;
	
	bool IsSetup 	= true;
	
	void Start () 
	{
		// Other platforms keep the ID empty, so pid is sent with no value.
		string PlatformID = string.Empty;
		switch(Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
				PlatformID = iPhoneSettings.generation.ToString();
				break;
			case RuntimePlatform.Android:
				PlatformID = SystemInfo.deviceModel;
				break;
		}
		
		Debug.Log("model:" + SystemInfo.deviceModel + " name:" + SystemInfo.deviceName);
		
		string urlQuery = "http://gameserver.example:8080/gameserver/Helper.action?gamePlay&gid=" 
						  + gameId + "&pid=" + PlatformID.Replace(" ", string.Empty);
		
		if(texture == null)
		{
			WWW www = new WWW(urlQuery);
			StartCoroutine(WaitForRequest(www));
			LoadingAnimation(true);
		}
		else
		{
			// The static texture and link outlive this instance, so a later instance reuses them
			// and skips both requests.
			IsSetup = false;
			LoadImage();
		}
	}
	
	void OnTouch(UnityInputDetectorTouch t)
    {
		if(urlLink != null)
		{
			Debug.Log("Display Link: " + urlLink);
			Application.OpenURL(urlLink);
		}
    }
	
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		
		if(www.error == null)
		{
			Debug.Log("WWW Ok!");
			
			if(IsSetup)
			{
				ParseXMLData(www);
			}
			else
			{
				texture = new Texture2D(32, 32, TextureFormat.RGBA32, false);
				www.LoadImageIntoTexture(texture);
				LoadImage();
			}
		}
		else
		{
			Debug.Log("WWW Error: "+ www.error);
			Destroy(gameObject);
		}    
	}
	
	void ParseXMLData(WWW www)
	{
		string xmlData = www.text;
	
 		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xmlData.Trim());

        // Takes the second top-level node, so one node, such as an XML declaration, must come
        // before the response element; its first child must hold the image URL and then the link.
        XmlNode responseContent = xmlDoc.ChildNodes[1];
		XmlNode promoted = responseContent.FirstChild;
		
		urlImage = promoted.ChildNodes[0].InnerText;
		urlLink  = promoted.ChildNodes[1].InnerText;
		
		Debug.Log("UrlImage: " + urlImage);
		Debug.Log("UrlLink: " + urlLink);
		
		IsSetup = false;
		
		www = new WWW(urlImage);
		StartCoroutine(WaitForRequest(www));
	}
	
	void LoadImage()
	{
		hasLoaded = true;

		GameObject ad = GameObject.Find(name + "/promotionImage");
		ad.renderer.sharedMaterial.mainTexture = texture;
		LoadingAnimation(false);
		ad.renderer.enabled = true;
	}
	
	void LoadingAnimation(bool turnOn)
	{
		GameObject loadingAnim = GameObject.Find(name + "/loadingImage");
		
		if(turnOn)
		{
			Debug.Log("PlayAnimation");
			loadingAnim.renderer.enabled = true;
			loadingAnim.GetComponent<PackedSprite>().animations[0].loopCycles = -1;
			loadingAnim.GetComponent<PackedSprite>().PlayAnim(0);
		}
		else
		{
			Debug.Log("StopAnimation");
			loadingAnim.renderer.enabled = false;
		}
	}
}
