using System.Collections.Generic;

// The items bought in POP_SHOP_INGAME for the next stage (Gameplay_Constants.ItemStage ids).
public class ItemShop_Management
{
	public const float SCORE_BONUS = 0.1f;	// +10% final score
	public const float EXTRA_TIME = 10f;	// seconds
	public const int COIN_BONUS = 50;		// % of the coins collected

	private static ItemShop_Management _instance;
	private List<int> items = new List<int>();

	public static ItemShop_Management getInstance()
	{
		if (_instance == null)
		{
			_instance = new ItemShop_Management();
		}
		return _instance;
	}

	public void Reset()
	{
		items.Clear();
	}

	public void Use(int id)
	{
		items.Add(id);
	}

	public void BeginGame()
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		if (items.Contains((int)Gameplay_Constants.ItemStage.ItemShop_Score))
		{
			stage.AddScoreBouns(SCORE_BONUS);
		}
		if (items.Contains((int)Gameplay_Constants.ItemStage.ItemShop_Time))
		{
			stage.AddTime(EXTRA_TIME);
		}
		if (items.Contains((int)Gameplay_Constants.ItemStage.ItemShop_Clear))
		{
			stage.ClearColor(0);
		}
	}

	// The coin bonus counts the coins of the whole stage, so it is added at the end.
	public void EndGame()
	{
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		if (items.Contains((int)Gameplay_Constants.ItemStage.ItemShop_Coin))
		{
			stage.coinBonus = stage.coinBar.currentCoin * COIN_BONUS / 100;
		}
	}
}
