/*
 * Fills one ranking row from a rank, a name, a value and a flag marking the player's own row.
 */
using UnityEngine;

public class Rank_Item : MonoBehaviour {

	public UILabel rankLabel;
	public UISprite rankIcon;
	public UILabel nameLabel;
	public UILabel valueLabel;

	public Button_Delegate button;
	public UISprite buttonBackground;

	string rankSpritePrefix = "GG_UI_RANK_ICON0";
	string playerSprite = "GG_UI_STATUS_ICON01";

	public void InitItem(int rank, string name, string value, bool player) {

		// Ranks 1 to 3 show an icon; for example, rank 2 uses GG_UI_RANK_ICON02. Any other rank,
		// including 0, shows its number.
		if(rank > 0 && rank < 4){
			rankIcon.spriteName = rankSpritePrefix+rank;
			rankIcon.gameObject.SetActive(true);
		}else{
			rankLabel.text = rank.ToString();
			rankLabel.gameObject.SetActive(true);
		}
		nameLabel.text = name;
		valueLabel.text = value;

		// No else branch resets the background, so a reused row keeps the player sprite.
		if(player){
			buttonBackground.spriteName = playerSprite;
		}
	}
}
