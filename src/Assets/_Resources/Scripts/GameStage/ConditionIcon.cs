// The sprite of each end condition of a stage.
public class ConditionIcon
{
	public static string GetSprite(string key)
	{
		switch (key)
		{
			case "turn":
			case "limitturn":
				return "GG_UI_MISSION_DESTROY01";
			case "color":
				return "GG_UI_MISSION_COLOR01";
			case "chain":
			case "limitchain":
				return "GG_UI_MISSION_CHAIN01";
			case "combo":
			case "limitcombo":
				return "GG_UI_MISSION_COMBO01";
			case "monster":
				return "GG_UI_MISSION_MONSTER01";
		}
		// Any key not listed, null included, gives the score sprite; each limit key shares the
		// sprite of its plain key.
		return "GG_UI_MISSION_SCORE01";
	}
}
