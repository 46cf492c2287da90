using UnityEngine;

public class DeleteKey : MonoBehaviour {

// Use this for initialization
void Start () {
    PlayerPrefs.DeleteAll();
}

// Update is called once per frame
void Update () {
	
}
}
