// Stand-in for NGUI: UIBasicSprite, UISprite, UITexture, UIAtlas and UIFont (sprite names, textures, fill kept as state)
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

    public Type type = Type.Simple;
    float mFillAmount = 1f;

    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    string mSpriteName;

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Material material;
    public Shader shader;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
    public Material material;
}
