// Stand-in for NGUI's widgets (UIWidget, UIBasicSprite, UISprite, UILabel, UITexture) and UIAtlas, written for this game's scripts.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}

	public Vector2 localSize { get { return new Vector2(width, height); } }

	public virtual Texture mainTexture { get { return null; } set { } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	/// <summary>
	/// Empty in this stub; NGUI's version snaps the widget to whole pixels.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
	public UIAtlas atlas;

	public override Texture mainTexture { get { return atlas != null ? atlas.texture : null; } }

	public override string Describe() { return enabled ? "sprite " + spriteName : null; }
}

public class UILabel : UIWidget
{
	public string text = "";

	public override string Describe() { return enabled ? "label \"" + (text ?? "").Replace("\n", "\\n") + "\"" : null; }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

	public override string Describe() { return enabled ? "texture " + (mTexture != null ? mTexture.name : "none") : null; }
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;
	public Texture texture;
}
