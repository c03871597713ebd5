using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading scene's script: goes on to the menu when GameSettings.loadmenu is set (clearing
/// it), otherwise to the map scene GameSettings.mapPath.
/// </summary>
public class LoadingScene : MonoBehaviour
{
	void Start()
	{
		if (GameSettings.Instance.loadmenu)
		{
			GameSettings.Instance.loadmenu = false;
			SceneManager.LoadScene("MenuScene");
		}
		else
		{
			SceneManager.LoadScene(GameSettings.Instance.mapPath);
		}
	}
}
