/*
 * Caches, for each source material, five copies tinted with fixed rim colors, built on the first
 * request. GetRimMaterial indexes into that list, and ClearAll destroys every copy and empties the
 * cache.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitRimMaterialMgr : Singleton<UnitRimMaterialMgr>
{
    /// <summary>
    /// Keyed by source material; each list holds maxColorCount copies in level order.
    /// </summary>
    private Dictionary<Material, List<Material>> m_DictMaterials = new Dictionary<Material, List<Material>>();

    private int maxColorCount = 5;

    public List<Material> GetRimMaterials(Material mat)
    {
        List<Material> rimList = null;
        Material rimMaterial = null;
        // A null material skips the build and returns null; otherwise the list is built only on
        // the first request for that material.
        if (mat != null && !m_DictMaterials.TryGetValue(mat, out rimList))
        {
            rimList = new List<Material>();

            // Each copy gets its level's rim color and a white _diffcolor.
            for (int i = 0; i < maxColorCount;++i )
            {
                rimMaterial = new Material(mat);
                rimList.Add(rimMaterial);

                Vector4 color = GetRimColor(i);
                rimMaterial.SetVector("_RimColor", color);

                rimMaterial.SetVector("_diffcolor", new Vector4(1f, 1f, 1f, 1f));
            }

            m_DictMaterials[mat] = rimList;
        }

        return rimList;
    }

    public Material GetRimMaterial(Material mat, int nIndex)
    {
        List<Material> listMat = GetRimMaterials(mat);
        if (listMat != null)
        {
            // nIndex must be 0–4; any other value makes the List indexer throw.
            return listMat[nIndex];
        }

        return null;
    }

    static Vector4 GetRimColor(int nLevel)
    {
        // Levels 0–4 map to fixed colors; any other level yields opaque black.
        switch (nLevel)
        {
            case 0:
                return GetFloatColor(225, 90, 45, 255);
            case 1:
                return GetFloatColor(90, 255, 45, 255);
            case 2:
                return GetFloatColor(45, 255, 230, 255);
            case 3:
                return GetFloatColor(45, 90, 255, 255);
            case 4:
                return GetFloatColor(255, 225, 45, 255);
        }

        return new Vector4(0, 0, 0, 1);
    }

    static Vector4 GetFloatColor(int nColor1, int nColor2, int nColor3, int nColor4)
    {
        // Scales 0–255 channels to 0–1, e.g. 225 becomes about 0.882 and 255 becomes 1.
        return new Vector4(nColor1 / 255f, nColor2 / 255f, nColor3 / 255f, nColor4 / 255f);
    }

    static Vector4 GetDiffColor(int nLevel)
    {
        return new Vector4(1, 1f, 1f, 1f);
    }

    public void ClearAll()
    {
        foreach (KeyValuePair<Material, List<Material>> kvp in m_DictMaterials)
        {
            foreach (Material mat in kvp.Value)
            {
                // Only the tinted copies are destroyed; the source materials used as keys are left
                // untouched.
                GameObject.DestroyObject(mat);
            }
        }

        m_DictMaterials.Clear();
    }
}
