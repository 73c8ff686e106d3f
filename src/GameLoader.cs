using UnityEngine;
using UnityEngine.SceneManagement;

public class GameLoader : MonoBehaviour {
	// Start is called before the first frame update
	private void Start()
	{
		// Loading is delayed briefly instead of switching scenes on the first frame.
		Invoke("LoadGame", 0.2f);
	}

	void LoadGame()
	{
		SceneManager.LoadScene("MainMenu");
	}
}
