/*
 * Swaps a renderer between its own material and a tinted copy for a battle highlight state. On
 * first use it reads the renderer's shared material, looks up the shader name in a static table of
 * colour property names, and builds a copy with that property set. ChangeMagicalMat then assigns
 * the material that matches the requested state and ignores repeated requests.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleMaterialUnit:MonoBehaviour {
	private Material  InMagicalMat;
	private Material   OrginMat;
	/// <summary>
	/// Starts as NOIN_MAGICAL, so a first request for NOIN_MAGICAL returns early without touching
	/// the renderer.
	/// </summary>
	private BattleMatType  CurrentMatType = BattleMatType.NOIN_MAGICAL;
	private bool bInit = false;
    private string ShaderName = string.Empty;
    /// <summary>
    /// Maps shader names to colour property names. It is shared by every instance and filled once,
    /// by the first InitShader call.
    /// </summary>
    private static Dictionary<string, string> dicShader = new Dictionary<string, string> ();
	private void InitShader()
	{
        if (dicShader.Count == 0)
        {
            dicShader.Add("Shader Forge/StandardShader", "_RimColor");
            dicShader.Add("katong_xiao_zh", "_Color");
            dicShader.Add("Toony Colors Pro/Normal/OneDirLight/Basic Rim", "_Color");
            dicShader.Add("Diffuse", "_Color");
            dicShader.Add("Transparent/Cutout/Diffuse", "_Color");
            dicShader.Add("Shader Forge/Rim_nosp", "_RimColor");
            dicShader.Add("Shader Forge/Rim_hero", "_diffcolor");
            dicShader.Add("Shader Forge/Rim_hero_nosp", "_diffcolor");
            dicShader.Add("VertexLit", "_Color");
            dicShader.Add("Shader Forge/Rim", "_RimPower");
        }
    }
	private void  InitMatProperty()
	{
		InitShader ();

		if (!bInit)
        {
            OrginMat = gameObject.renderer.sharedMaterial;
            ShaderName = OrginMat.shader.name;

            string shaderParam;

            if (dicShader.TryGetValue(ShaderName, out shaderParam) == true)
            {
                // This is a copy, so SetColor leaves the original material, and any other renderer
                // sharing it, untouched.
                InMagicalMat = new Material(OrginMat);
                InMagicalMat.SetColor(shaderParam, new Color(255, 0, 0));
            }
            else
            {
                Log.Warning("BattleMaterialUnit can not find ShaderName " + ShaderName);
                // For an unknown shader both fields hold the same material, so IN_MAGICAL shows no
                // visual change.
                InMagicalMat = OrginMat;
            }
			
			bInit = true;
		}
		
	}
	
	
	public void ChangeMagicalMat(BattleMatType _battleMatType)
	{
		InitMatProperty ();

        if (OrginMat == null || InMagicalMat == null)
            return;

		if (CurrentMatType == _battleMatType)
			return;


		CurrentMatType = _battleMatType;


		if (CurrentMatType == BattleMatType.IN_MAGICAL)
			gameObject.renderer.sharedMaterial = InMagicalMat;
		else
			gameObject.renderer.sharedMaterial = OrginMat;
	}




	public enum BattleMatType:byte
	{
		IN_MAGICAL = 0,
		NOIN_MAGICAL = 1,
	};
}
