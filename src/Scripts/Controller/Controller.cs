using UnityEngine;

namespace SelrenexMENU {
}

public class Controller : MonoBehaviour {

	public virtual void Active(JSONObject json){
	}

	public virtual void Inactive(){
	}

	// The music of the screen or popup; null keeps it silent.
	public virtual string GetBGM(){
		return null;
	}
}
