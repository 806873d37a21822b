/*
 * Menu component whose Show loads the scene named Game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour 
{

	void Start ()
    {
	}

    public void Show()
    {
        SceneManager.LoadScene("Game");
    }
}
