using UnityEngine;

/// <summary>
/// Vertical two-colour gradient over a UI text: topColor at the top edge, bottomColor at the bottom.
/// </summary>
public class GradientColor : MonoBehaviour
{
    public Color topColor = Color.white;
    public Color bottomColor = Color.black;
}
