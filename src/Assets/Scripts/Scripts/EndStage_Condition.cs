/*
 * Stage goals read from JSON. Each condition holds one numeric Value and answers IsEnd (a limit
 * that stops the stage) and IsSuccess (a goal met), both checked against live stats from the
 * Gameplay_Stage singleton.
 */
using UnityEngine;

public class EndStage_Condition_Base {
	private float _value;	
	public float Value {get{return _value;}set{_value = value;}}
	public virtual bool IsEnd(){ return false;}
	public virtual bool IsSuccess(){ return false;}
	
	/// <summary>
	/// Numbers are read directly and anything else is parsed from its string; a failed parse leaves
	/// Value at 0.
	/// </summary>
	public virtual void SetValue(JSONObject json)
	{
		if(json.IsNumber)
		{
			Value = json.f;
		}
		else
		{
			float.TryParse(json.str, out _value);
		}
	}
}

public class EndStage_Condition_Chain : EndStage_Condition_Base {
	
	public override bool IsEnd(){ return false;} 
	public override bool IsSuccess() { 
		return Gameplay_Stage.GetInstance().MaxChain() >=  Value;
	}
}

public class EndStage_Condition_Color : EndStage_Condition_Base {
	
	public override bool IsEnd(){ return false;} 
	/// <summary>
	/// Always met; this condition only configures the scoring colors.
	/// </summary>
	public override bool IsSuccess() { 
		return true;
	}
	
	/// <summary>
	/// Instead of setting a Value, ORs the color numbers of a comma-separated name list into one
	/// mask and gives it to the stage. Empty entries are skipped, non-string JSON does nothing, and
	/// Value stays 0.
	/// </summary>
	public override void SetValue(JSONObject json)
	{
		if(json.IsString)
		{
			string value = json.str;
			
			int colors = 0;
			foreach(string color in value.Split(",".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries))
			{
				colors |=  MarbleFactory.GetColorNumber(color);
			}
			Gameplay_Stage.GetInstance().SetScoreColor(colors);
		}
	}
}

public class EndStage_Condition_Combo : EndStage_Condition_Base {
	
	public override bool IsEnd(){ return false;} 
	public override bool IsSuccess() { 
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		
		return stage.MaxCombo() >= Value;
	}
}

public class EndStage_Condition_LimitChain : EndStage_Condition_Base {
	
	public override bool IsEnd(){ 
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		
		return stage.MaxChain() >= Value;
	} 
	public override bool IsSuccess() { 
		return false;
	}
}

public class EndStage_Condition_LimitCombo : EndStage_Condition_Base {
	
	public override bool IsEnd(){ 
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		
		return stage.MaxCombo() >= Value;
	} 
	public override bool IsSuccess() { 
		return false;
	}
}

public class EndStage_Condition_LimitTurn : EndStage_Condition_Base {
	
	public override bool IsEnd(){ 
		Gameplay_Stage stage = Gameplay_Stage.GetInstance();
		
		// Ends the stage once the turn count reaches Value.
		return stage.Turn() >= Value;
	} 
	public override bool IsSuccess() { 
		return false;
	}
}

public class EndStage_Condition_Monster : EndStage_Condition_Base {
	
	public override bool IsEnd(){ 
		// Value is in thousands of score points, so a Value of 3 ends the stage at 3000.
		return Gameplay_Stage.GetInstance().scoreBar.currentScore >= Value *1000;
	} 
	public override bool IsSuccess() { 
		return false;
	}
}

public class EndStage_Condition_Score : EndStage_Condition_Base {
	
	public override bool IsEnd(){ return false;} 
	public override bool IsSuccess() { 
		// Strictly greater: a score equal to Value does not succeed, unlike the >= chain and combo
		// goals.
		return Gameplay_Stage.GetInstance().scoreBar.currentScore > Value;
	}
}

public class EndStage_Condition_Turn : EndStage_Condition_Base {
	
	public override bool IsEnd(){ return false;} 
	public override bool IsSuccess() { 
		
		return Gameplay_Stage.GetInstance().Turn() > Value;
	}
}

public class EndStage_Condition_Tutorial : EndStage_Condition_Base {
	
	/// <summary>
	/// Ends and succeeds together, once the max chain exceeds Value.
	/// </summary>
	public override bool IsEnd(){ return Gameplay_Stage.GetInstance().MaxChain() > Value;} 
	public override bool IsSuccess() { 
		return Gameplay_Stage.GetInstance().MaxChain() > Value;
	}
}
