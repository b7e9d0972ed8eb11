// Stand-in for WebMediator, the wrapper of a native web view: it keeps the view's state and prints
// what it would show (`[url] URL`, `[webview] shown` / `[webview] hidden`).
using UnityEngine;

public class WebMediator : MonoBehaviour
{
	static bool visible;
	static int left, top, right, bottom;
	static bool isPort;

	public static void Install() { }

	public static void LoadUrl(string url) { Host.Print("[url] " + url); }

	public static void Show()
	{
		visible = true;
		Host.Print("[webview] shown");
	}

	public static void Hide()
	{
		visible = false;
		Host.Print("[webview] hidden");
	}

	/// <summary>Follows Show and Hide at once.</summary>
	public static bool IsVisible() { return visible; }

	/// <summary>The view's margins in pixels; kept only.</summary>
	public static void SetMargin(int l, int t, int r, int b, bool port)
	{
		left = l; top = t; right = r; bottom = b; isPort = port;
	}
}
