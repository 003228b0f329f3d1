// Stand-in for the NGUI interface kit's widgets, panels and buttons: only the members the game
// calls. There is no renderer: art is blank, a sprite is a name, and a widget's size is its
// transform's localScale (NGUI 2).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
	public int depth;

	public float alpha { get { return color.a; } set { color.a = value; } }

	public void MakePixelPerfect() { }

	public void MarkAsChanged() { }
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1;
}

public class UILabel : UIWidget
{
	public string text = "";
	public int maxLineCount;
}

public class UITexture : UIWidget
{
	public Material material;
}

public class UIImageButton : MonoBehaviour
{
	public string normalSprite, hoverSprite, pressedSprite;
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

/// <summary>Reposition stacks the active children in a column, cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100;

	public void Reposition()
	{
		int row = 0;
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
				child.localPosition = new Vector3(0, -cellHeight * row++, 0);
		}
	}
}

public class UIDraggablePanel : MonoBehaviour { }

public class UIInput : MonoBehaviour
{
	public string text = "";
	public bool selected;
}

/// <summary>On click, sends functionName to target.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (target != null)
			target.SendMessage(functionName, gameObject);
	}
}
