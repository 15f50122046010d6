// Part of the NGUI stand-in (stubs/NGUI): the picture loading that this game added to NGUI's UISprite.
// It is built with the game because its callbacks are the game's own WWWResLoader.LoadResBack.
// No atlas pictures are loaded (they are engine data that isn't written): the sprite takes the
// sprite name, the atlas name and the atlas folder, and the callback is called at once with obj.
// The flags choose how the picture is cut, coloured and cached when drawn; nothing is drawn here.
using UnityEngine;

public static class UISpriteLoad
{
	static void Set(UISprite sprite, string spriteName, string atlasName, string atlasPath, WWWResLoader.LoadResBack callback, object obj)
	{
		sprite.atlasName = atlasName ?? string.Empty;
		sprite.atlasPath = atlasPath ?? string.Empty;
		sprite.spriteName = spriteName;
		if (callback != null) callback(obj);
	}

	// The last folder of a path, e.g. "ResDATA/MERC/31013/" gives "31013".
	static string LastFolder(string path)
	{
		string p = (path ?? string.Empty).TrimEnd('/');
		return p.Substring(p.LastIndexOf('/') + 1);
	}

	public static void LoadAndSetIconExbyAtlas(this UISprite sprite, string spriteName, string atlasName, bool isPerfect = false, bool isFitSize = false)
	{
		Set(sprite, spriteName, atlasName, string.Empty, null, null);
		if (isPerfect || isFitSize) sprite.MakePixelPerfect();
	}

	public static void LoadAndSetIconExbyItemIcon(this UISprite sprite, string spriteName, string atlasName, WWWResLoader.LoadResBack callback = null, object obj = null)
	{
		Set(sprite, spriteName, atlasName, string.Empty, callback, obj);
	}

	public static void LoadAndSetIconExbyMercBall(this UISprite sprite, string spriteName, string atlasName, WWWResLoader.LoadResBack callback = null, object obj = null)
	{
		Set(sprite, spriteName, atlasName, string.Empty, callback, obj);
	}

	public static void LoadAndSetIconExbyCharaSDPic(this UISprite sprite, string spriteName, string atlasName, WWWResLoader.LoadResBack callback = null, object obj = null, bool changeColor = false, bool allowCashLoad = false)
	{
		Set(sprite, spriteName, atlasName, string.Empty, callback, obj);
	}

	public static void LoadAndSetIconExbyCharaSDPic(this UISprite sprite, string spriteName, string atlasName, bool bMark, bool bCut = false)
	{
		Set(sprite, spriteName, atlasName, string.Empty, null, null);
	}

	// A character's picture: the folder holds the one picture, named after the folder. With enabled
	// the sprite is switched on once it shows the picture.
	public static void LoadAndSetIconExbyCharaPic(this UISprite sprite, string path, WWWResLoader.LoadResBack callback = null, object obj = null, bool enabled = false, bool allowCashLoad = false)
	{
		string name = LastFolder(path);
		if (enabled) sprite.enabled = true;
		Set(sprite, name, name, path, callback, obj);
	}

	public static void LoadAndSetIconEx(this UISprite sprite, string spriteName, string atlasName, string atlasPath, bool bPerfect)
	{
		Set(sprite, spriteName, atlasName, atlasPath, null, null);
	}

	public static void LoadAndSetIconEx(this UISprite sprite, string spriteName, string atlasName, string atlasPath, WWWResLoader.LoadResBack callback, object obj = null, bool changeColor = false, bool allowCashLoad = false)
	{
		Set(sprite, spriteName, atlasName, atlasPath, callback, obj);
	}

	public static void SetIconEx(this UISprite sprite, string spriteName, string atlasName, string atlasPath, bool bPerfect, bool allowCashLoad = false)
	{
		Set(sprite, spriteName, atlasName, atlasPath, null, null);
	}

	public static void SetIconExbyBattleBg(this UISprite sprite, string spriteName, string atlasName, bool bPerfect)
	{
		Set(sprite, spriteName, atlasName, string.Empty, null, null);
	}
}
