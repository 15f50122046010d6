// Stand-in for the native web view plug-in (WebMediator): keeps the page, the margins and whether the
// view is shown; nothing is drawn and no page is fetched.
using UnityEngine;

public static class WebMediator
{
	static bool s_Installed;
	static string s_Url = string.Empty;
	static int s_Left, s_Top, s_Right, s_Bottom;
	static bool s_Visible;

	public static void Install()
	{
		s_Installed = true;
	}

	public static void LoadUrl(string url)
	{
		s_Url = url;
	}

	public static void SetMargin(int left, int top, int right, int bottom)
	{
		s_Left = left;
		s_Top = top;
		s_Right = right;
		s_Bottom = bottom;
	}

	public static void Show()
	{
		s_Visible = true;
		Debug.Log("WebMediator shows " + s_Url);
	}

	public static void Hide()
	{
		s_Visible = false;
	}
}
