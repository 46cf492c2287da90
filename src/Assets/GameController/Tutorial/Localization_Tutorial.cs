/*
 * Swaps the tutorial sprites to the atlas pair for the current client language when the object
 * wakes. Each branch clears the inspector fields of the other two languages. It then searches
 * every loaded UIAtlas and unloads the texture and material of the atlases whose names belong to
 * those languages. Last, it points each sprite at the chosen pair. The first atlas of a pair
 * serves the ten sprites basic01 to combo10, and the second serves gamerules11 through monster16.
 */
using UnityEngine;

public class Localization_Tutorial : MonoBehaviour {
	
	/// <summary>
	/// Two atlases per language; both must be assigned in the inspector for the language in use, or
	/// the sprites receive a null atlas.
	/// </summary>
	public UIAtlas thaiAtlas;
	public UIAtlas thaiAtlas2;
	public UIAtlas engAtlas;
	public UIAtlas engAtlas2;
	public UIAtlas myaAtlas;
	public UIAtlas myaAtlas2;
	
	public UISprite basic01;
	public UISprite bomb02;
	public UISprite time03;
	public UISprite rainbow04;
	public UISprite chain05;
	public UISprite timebomb06;
	public UISprite rock07;
	public UISprite ice08;
	public UISprite ice09;
	public UISprite combo10;
	public UISprite gamerules11;
	
	//Princess
	public UISprite princess12;
	public UISprite princess13;
	public UISprite princess14;
	public UISprite princess15;
	public UISprite monster16;
	
	// Use this for initialization
	void Awake () {
		// Only Thai and Myanmar are checked explicitly; any other language value takes the final
		// branch and gets the English atlases.
		if (ClientManagement.language == Language_Const.Language.Thai)
		{
			// Nulling these fields means this component no longer holds the Thai-excluded atlases
			// before the unload below.
			engAtlas = null;
			engAtlas2 = null;
			myaAtlas = null;
			myaAtlas2 = null;
			// FindObjectsOfTypeAll also returns loaded assets that are not in the scene, and
			// matching is by exact asset name, so a renamed atlas would be left loaded.
			UIAtlas[] atlass = Resources.FindObjectsOfTypeAll(typeof(UIAtlas)) as UIAtlas[];
			foreach (UIAtlas atlas in atlass) {
				if (atlas.name == "atlas_Tutorial_EN" || atlas.name == "atlas_Tutorial_02_EN" || atlas.name == "atlas_Tutorial_MY" || atlas.name == "atlas_Tutorial_02_MY") {
					// Only the atlas's texture and material are unloaded, not the UIAtlas object
					// itself.
					Resources.UnloadAsset(atlas.texture);
					Resources.UnloadAsset(atlas.spriteMaterial);
				}
			}
			Resources.UnloadUnusedAssets();

			basic01.atlas = thaiAtlas;
			bomb02.atlas = thaiAtlas;
			time03.atlas = thaiAtlas;
			rainbow04.atlas = thaiAtlas;
			chain05.atlas = thaiAtlas;
			timebomb06.atlas = thaiAtlas;
			rock07.atlas = thaiAtlas;
			ice08.atlas = thaiAtlas;
			ice09.atlas = thaiAtlas;
			combo10.atlas = thaiAtlas;
			// From here on the sprites use the second atlas of the pair.
			gamerules11.atlas = thaiAtlas2;
			princess12.atlas = thaiAtlas2;
			princess13.atlas = thaiAtlas2;
			princess14.atlas = thaiAtlas2;
			princess15.atlas = thaiAtlas2;
			monster16.atlas = thaiAtlas2;
		}
		else if (ClientManagement.language == Language_Const.Language.Myanmar)
		{
			engAtlas = null;
			engAtlas2 = null;
			thaiAtlas = null;
			thaiAtlas2 = null;
			UIAtlas[] atlass = Resources.FindObjectsOfTypeAll(typeof(UIAtlas)) as UIAtlas[];
			foreach (UIAtlas atlas in atlass) {
				// Without a suffix the names are the Thai atlases, and the _EN suffix marks the
				// English ones.
				if (atlas.name == "atlas_Tutorial" || atlas.name == "atlas_Tutorial_EN" || atlas.name == "atlas_Tutorial_02" || atlas.name == "atlas_Tutorial_02_EN") {
					Resources.UnloadAsset(atlas.texture);
					Resources.UnloadAsset(atlas.spriteMaterial);
				}
			}
			Resources.UnloadUnusedAssets();

			basic01.atlas = myaAtlas;
			bomb02.atlas = myaAtlas;
			time03.atlas = myaAtlas;
			rainbow04.atlas = myaAtlas;
			chain05.atlas = myaAtlas;
			timebomb06.atlas = myaAtlas;
			rock07.atlas = myaAtlas;
			ice08.atlas = myaAtlas;
			ice09.atlas = myaAtlas;
			combo10.atlas = myaAtlas;
			gamerules11.atlas = myaAtlas2;
			princess12.atlas = myaAtlas2;
			princess13.atlas = myaAtlas2;
			princess14.atlas = myaAtlas2;
			princess15.atlas = myaAtlas2;
			monster16.atlas = myaAtlas2;
		}
		else
		{
			myaAtlas = null;
			myaAtlas2 = null;
			thaiAtlas = null;
			thaiAtlas2 = null;
			UIAtlas[] atlass = Resources.FindObjectsOfTypeAll(typeof(UIAtlas)) as UIAtlas[];
			foreach (UIAtlas atlas in atlass) {
				if (atlas.name == "atlas_Tutorial" || atlas.name == "atlas_Tutorial_02" || atlas.name == "atlas_Tutorial_MY" || atlas.name == "atlas_Tutorial_02_MY") {
					Resources.UnloadAsset(atlas.texture);
					Resources.UnloadAsset(atlas.spriteMaterial);
				}
			}

			basic01.atlas = engAtlas;
			bomb02.atlas = engAtlas;
			time03.atlas = engAtlas;
			rainbow04.atlas = engAtlas;
			chain05.atlas = engAtlas;
			timebomb06.atlas = engAtlas;
			rock07.atlas = engAtlas;
			ice08.atlas = engAtlas;
			ice09.atlas = engAtlas;
			combo10.atlas = engAtlas;
			gamerules11.atlas = engAtlas2;
			princess12.atlas = engAtlas2;
			princess13.atlas = engAtlas2;
			princess14.atlas = engAtlas2;
			princess15.atlas = engAtlas2;
			monster16.atlas = engAtlas2;
		}
	}
}
