using UnityEngine;

public class Controller_Quit : Controller
{
    // Use this for initialization
    void Start()
    {
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    public void OkClicked()
    {
        Application.Quit();
    }
}
