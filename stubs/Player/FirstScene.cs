// Stands in for the Unity player: builds the first scene's root object, which Unity would load
// from the scene file. GameMainObject with DataLoadManager, SoundManager and WWWResLoader beside
// it, the GUI camera and the main panel under it, wired into the Inspector fields.
using UnityEngine;

public static class FirstScene
{
	public static GameMainObject Build()
	{
		GameObject root = new GameObject("GameMainObject");
		// Built inactive so that every component is in place before the first Awake runs, as when
		// Unity loads a scene.
		root.SetActive(false);

		GameObject cameraObject = new GameObject("Camera");
		cameraObject.transform.parent = root.transform;
		Camera guiCamera = cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<UICamera>();

		GameObject panelObject = new GameObject("Panel");
		panelObject.transform.parent = cameraObject.transform;
		UIPanel mainPanel = panelObject.AddComponent<UIPanel>();

		GameMainObject main = root.AddComponent<GameMainObject>();
		main.m_MainPanel = mainPanel;
		main.m_MainGUICamera = guiCamera;
		root.AddComponent<DataLoadManager>();
		root.AddComponent<SoundManager>();
		root.AddComponent<WWWResLoader>();

		root.SetActive(true);
		return main;
	}
}
