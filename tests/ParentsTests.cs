/*
 * Opens main against an in-process game server by pointing HttpClient's default proxy at it, so
 * the game's downloads reach the server. It waits in real time until the promotion image shows,
 * then runs the test body, and restores the proxy and stops the server even when that body fails.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The for-parents page and the promotion screen of main, with the game-server stand-in
/// answering in-process as the proxy of the game's fixed host name.
/// </summary>
public class ParentsTests {
	/// <summary>Opens main with the server up and runs job once the promotion has loaded (in real time).</summary>
	static void OnMainWithServer(Action job) {
		GameServer server = new GameServer(0);
		server.Log = line => { };
		server.Start();
		// The old default proxy is kept for the finally block; the new one must be set before
		// Play.Open, as each WWW takes the proxy when it is built.
		IWebProxy proxy = HttpClient.DefaultProxy;
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + server.Port);
		try {
			Play.Open("main");
			Renderer image = Play.Find("startanimation/screen/promotionImage").renderer;
			// The download runs in real time, so each round sleeps 10 ms and then steps frames for
			// the game to notice it; after 200 rounds job runs anyway.
			for (int i = 0; i < 200 && !image.enabled; i++) {
				Thread.Sleep(10);
				Play.Run("wait 0.05");
			}
			job();
		} finally {
			HttpClient.DefaultProxy = proxy;
			server.Stop();
		}
	}

	[Fact]
	public void ForParentsOpensAndClosesTheParentsPage() {
		OnMainWithServer(() => {
			GameObject screen = Play.Find("startanimation/screen"), play = Play.Find("playbutton");
			Assert.True(play.collider.enabled);
			Play.Run("tap ForParents");
			Assert.True(Play.Printed("[url] http://gameserver.example:8080/gameserver/Helper.action?letter&gid=3&language=English&pid="));
			Assert.True(Play.Printed("[webview] shown"));
			Assert.True(Play.Find("ForParents").GetComponent<PackedSprite>().IsAnimating());
			Assert.False(screen.renderer.enabled || screen.collider.enabled || play.collider.enabled);
			// A second tap undoes the first: the web view hides, a blank page loads and the start
			// screen and play button take taps again.
			Play.Run("tap ForParents");
			Assert.True(Play.Printed("[webview] hidden") && Play.Printed("[url] about:blank"));
			Assert.True(screen.renderer.enabled && screen.collider.enabled && play.collider.enabled);
			Assert.True(Play.Find("startanimation/screen/promotionImage").renderer.enabled);
		});
	}

	[Fact]
	public void PromotionShowsAndItsLinkOpensOnTap() {
		OnMainWithServer(() => {
			Assert.True(Play.Printed("PlayAnimation"));
			Assert.NotNull(Play.Find("startanimation/screen/promotionImage").renderer.sharedMaterial.mainTexture);
			Assert.True(Play.Find("startanimation/screen/promotionImage").renderer.enabled);
			Assert.False(Play.Find("startanimation/screen/loadingImage").renderer.enabled);
			Play.Run("tap startanimation/screen");
			Assert.True(Play.Printed("[url] http://www.example.com/another-game"));
		});
	}
}
