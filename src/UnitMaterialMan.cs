/*
 * Swaps the renderer's shared material between the original, a low-quality material, a
 * damaged-texture copy and per-level rim materials from UnitRimMaterialMgr. reset_material
 * remembers the quality-chosen material that ResetMaterial and level -1 return to. Init runs
 * lazily from ChangeMaterialTex and ChangeUnitMatByQuality and captures the renderer and its
 * starting material.
 */
using UnityEngine;

#region UnitMaterialMan
public class UnitMaterialMan : MonoBehaviour
{
    public Material low_material;		
	public Material rim_material;

    [UnityEngine.SerializeField]
    protected Renderer ObjectRender;

    [UnityEngine.SerializeField]
    private ModelQuality eModelQuality = ModelQuality.ModelQuality_Hight;

    [UnityEngine.SerializeField]
    private Material reset_material;

    [UnityEngine.SerializeField]
    private Texture DamagedTex;

    /// <summary>
    /// Holds the renderer's starting shared material, which serves as the high-quality default and
    /// as the template for the damaged copy.
    /// </summary>
    protected Material ogrinSPMateral;

    protected bool bInit = false;
    protected virtual void Init()
    {
        if (!bInit)
        {
            ObjectRender = GetComponent<Renderer>();
            ogrinSPMateral = ObjectRender.sharedMaterial;

            // Quality is forced to high because the captured starting material counts as the
            // high-quality one, overriding any serialized value.
            eModelQuality = ModelQuality.ModelQuality_Hight;
            bInit = true;

            reset_material = ObjectRender.sharedMaterial;
        }
    }

    public void ChangeMaterialTex()
    {
        Init();
        if (null == DamagedTex)
        {
            return;
        }

        Material mat = null;
        // Each call creates a fresh copy, so setting _diff never alters the original, which may be
        // shared with other renderers.
        mat = new Material(ogrinSPMateral);

        if (null != DamagedTex)
        {
            mat.SetTexture("_diff", DamagedTex);
        }

        ObjectRender.sharedMaterial = mat;
    }

    public void ChangeUnitMatByQuality(ModelQuality _eModelQuality)
    {
        Init();

        // Returns early when the requested quality is already current, e.g. a high-quality request
        // right after Init.
        if (_eModelQuality == eModelQuality)
        {
            return;
        }

        if (null == low_material)
        {
            return;
        }

        // When a rim material exists, it replaces low_material, so low quality then uses the rim
        // material.
        if (null != rim_material)
        {
            low_material = rim_material;
        } 

        //降低没有rim光的表现材质
        eModelQuality = _eModelQuality;
        if (eModelQuality == ModelQuality.ModelQuality_Hight)
        {
            //默认材质
            ObjectRender.sharedMaterial = ogrinSPMateral;
        }
        else
        {
            ObjectRender.sharedMaterial = low_material;
        }

        // Records the quality-chosen material so that level -1 and ResetMaterial can restore it.
        reset_material = ObjectRender.sharedMaterial;
    }

    public void ChangeUnitMatByLevel(int nLevel)
    {
        // Level -1 restores the quality material; levels 0–4 pick a cached rim tint, since the
        // manager builds five per source material.
        if (nLevel == -1)
        {
            ResetMaterial();
        }
        else if (nLevel > -1 && rim_material != null)
        {
            Material mat = Singleton<UnitRimMaterialMgr>.Instance.GetRimMaterial(rim_material, nLevel);
            // Skips the assignment when the same cached material is already set.
            if (mat != ObjectRender.sharedMaterial)
            {
                ObjectRender.sharedMaterial = mat;
            }
        }
    }

    public virtual void ResetMaterial()
    {
        if (reset_material != null && ObjectRender.sharedMaterial != reset_material)
            ObjectRender.sharedMaterial = reset_material;
    }
}
#endregion
