using UnityEngine;
using UnityEngine.UI;

public class BackButton : MonoBehaviour 
{
    Button button;
    
	// Use this for initialization
	void Start () 
    {
        button = GetComponent<Button>();
	}

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            button.onClick.Invoke();
            Debug.Log("invoke back button");
        }
    }
}
