// Stand-in for NGUI's widgets (NGUI can't be had here): UIWidget, UILabel, UISprite, UIButton,
// UISlider, UIPanel and UIScrollView keep the state the game sets; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";

    public void SetDirty()
    {
    }
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public Color defaultColor = Color.white;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIPanel : MonoBehaviour
{
    public float width;
    public float height;

    public Vector2 GetViewSize()
    {
        return new Vector2(width, height);
    }
}

public class UIScrollView : MonoBehaviour
{
    // Nothing scrolls here, so there is no offset to reset.
    public void ResetPosition()
    {
    }
}
