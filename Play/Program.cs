using System;
using UnityEngine;

// The start: does what the game's first Unity scene did, then hands the console to the engine stand-in's Player.
public class Program
{
	public static int Main(string[] args)
	{
		Boot();
		Player.Run(Console.In, Console.Out);
		return 0;
	}

	// Camera (the UI root), _Interface and _Client, then the title screen.
	public static void Boot()
	{
		GameObject camera = new GameObject("Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.localScale = Vector3.one * (2f / Screen.height);

		GameObject ui = new GameObject("_Interface");
		ui.AddComponent<ScreenManagement>();
		ui.AddComponent<SoundManagement>();

		GameObject client = new GameObject("_Client");
		client.AddComponent<Client>();
		client.AddComponent<ClientManagement>();

		ScreenManagement.GetInstance().ChangeScreen("SCR_LOGIN");
	}
}
