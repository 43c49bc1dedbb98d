// Stand-in for Unity's Standard Assets scripts (ImageEffectBase, Water's PlanarReflection/WaterBase): nothing is drawn, state only.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
    public Shader shader;
    Material m_Material;
    protected Material material { get { return m_Material ?? (m_Material = new Material(shader)); } }
}

public class PlanarReflection : MonoBehaviour
{
    public void WaterTileBeingRendered(Transform tr, Camera currentCam) { }
}

public class WaterBase : MonoBehaviour
{
    public void WaterTileBeingRendered(Transform tr, Camera currentCam) { }
}
