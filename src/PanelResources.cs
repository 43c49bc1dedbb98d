/*
 * Each instance keeps index-aligned lists that pair materials, UI textures, labels and Text
 * components with resource path strings, and uses them to assign resources fetched from
 * UITextureManager by path. The Add methods fill these pairs. On the first enable in play mode,
 * OnEnable resolves each path and writes the result into the matching target. AddUITextureCount
 * and DecUITextureCount call the manager's count methods for the recorded names, and OnDestroy
 * runs the decrement. m_idAddTexture makes the assignment run at most once per instance, even
 * across disable and enable cycles.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 依赖资源加载
/// </summary>
public class PanelResources : MonoBehaviour
{
	/// <summary>
	/// Set on the first play-mode OnEnable. Once it is true, later enables return early, so
	/// resources are assigned at most once per instance.
	/// </summary>
	private bool m_idAddTexture = false;

	/// <summary>
	/// Entry i of mMatName is the path passed with mMats[i] to AddMat. Every other object/name list
	/// pair below follows the same index pairing, and the Add methods keep it by appending to both
	/// lists together.
	/// </summary>
	[SerializeField]
	protected List<Material> mMats = new List<Material>();
	[SerializeField]
	protected List<string> mMatName = new List<string>();
	/// <summary>
	/// These materials receive their looked-up texture on the "_AlphaTex" property instead of the
	/// main texture.
	/// </summary>
	[SerializeField]
	protected List<Material> mDoubleMats = new List<Material>();
	[SerializeField]
	protected List<string> mDoubleMatName = new List<string>();
	[SerializeField]
	protected List<UITexture> mTexture = new List<UITexture>();
	[SerializeField]
	protected List<string> mTextureName = new List<string>();
	[SerializeField]
	protected List<UILabel> mLabel = new List<UILabel>();
	[SerializeField]
	protected List<string> mLabelName = new List<string>();
	/// <summary>
	/// Unlike mLabel, which receives a TrueType font, these labels have the material of their
	/// bitmap font retextured.
	/// </summary>
	[SerializeField]
	protected List<UILabel> mUILabel = new List<UILabel>();
	[SerializeField]
	protected List<string> mUILabelName = new List<string>();
	[SerializeField]
	protected List<Text> mText = new List<Text>();
	[SerializeField]
	protected List<string> mTextName = new List<string>();
	
	/// <summary>
	/// 添加UITextureCount计数
	/// </summary>
	public void AddUITextureCount()
	{
		// Each occurrence of a path is counted, so a path shared by two entries is counted twice.
		// DecUITextureCount walks the same name lists, so a paired call undoes it.
		for (int i = 0; i < mMatName.Count; i++ )
		{
			UITextureManager.Instance.AddObjectCount(mMatName[i]);
		}

		for (int i = 0; i < mDoubleMatName.Count; i++)
		{
			UITextureManager.Instance.AddObjectCount(mDoubleMatName[i]);
		}

		for (int i = 0; i < mTextureName.Count; i++)
		{
			UITextureManager.Instance.AddObjectCount(mTextureName[i]);
		}

		for (int i = 0; i < mLabelName.Count; i++)
		{
			UITextureManager.Instance.AddObjectCount(mLabelName[i]);
		}

		for (int i = 0; i < mUILabelName.Count; i++)
		{
			UITextureManager.Instance.AddObjectCount(mUILabelName[i]);
		}

		for (int i = 0; i < mText.Count; i++)
		{
			UITextureManager.Instance.AddObjectCount(mTextName[i]);
		}
	}

	/// <summary>
	/// 减小UITextureCount计数
	/// </summary>
	public void DecUITextureCount()
	{
		for (int i = 0; i < mMatName.Count; i++)
		{
			UITextureManager.Instance.DecObjectCount(mMatName[i]);
		}

		for (int i = 0; i < mDoubleMatName.Count; i++)
		{
			UITextureManager.Instance.DecObjectCount(mDoubleMatName[i]);
		}

		for (int i = 0; i < mTextureName.Count; i++)
		{
			UITextureManager.Instance.DecObjectCount(mTextureName[i]);
		}

		for (int i = 0; i < mLabelName.Count; i++)
		{
			UITextureManager.Instance.DecObjectCount(mLabelName[i]);
		}


		for (int i = 0; i < mUILabelName.Count; i++)
		{
			UITextureManager.Instance.DecObjectCount(mUILabelName[i]);
		}

		for (int i = 0; i < mTextName.Count; i++)
		{
			UITextureManager.Instance.DecObjectCount(mTextName[i]);
		}
	}

	/// <summary>
	/// Called when the script is being destroyed.
	/// </summary>
	void OnDestroy()
	{
		// AddUITextureCount is not called anywhere in this class, so the matching increment comes
		// from outside. This decrement runs whenever the component is destroyed.
		DecUITextureCount();
	}

	void OnEnable()
	{
		// The method returns before the flag is set, so a later enable in play mode still performs
		// the assignment.
		if (!Application.isPlaying)
		{
			return;
		}

		if (m_idAddTexture)
		{
			return;
		}
		
		m_idAddTexture = true;
		for (int i = 0; i < mMats.Count; i++)
		{
			Material mat = mMats[i];
            // Materials using the "GUI/NGUIBlendAtlas" shader get the texture set explicitly on
            // "_MainTex". All other materials go through the mainTexture property.
            if (mat.shader.name == "GUI/NGUIBlendAtlas")
            {
                // The "as" cast turns a result that is not a Texture into null, which clears the
                // slot instead of throwing.
                mat.SetTexture("_MainTex", UITextureManager.Instance.GetObject(mMatName[i]) as Texture);
            }
            else
            {
                mat.mainTexture = UITextureManager.Instance.GetObject(mMatName[i]) as Texture;
            }
		}
		for (int i = 0; i < mDoubleMats.Count; i++ )
		{
			Material  mat = mDoubleMats[i];
			mat.SetTexture("_AlphaTex", UITextureManager.Instance.GetObject(mDoubleMatName[i]) as Texture);
		}

		for (int i = 0; i < mTexture.Count; i++)
		{
			UITexture tex = mTexture[i];			
			tex.mainTexture = UITextureManager.Instance.GetObject(mTextureName[i]) as Texture;
		}

		for (int i = 0; i < mLabel.Count; i++)
		{
			mLabel[i].trueTypeFont = UITextureManager.Instance.GetObject(mLabelName[i]) as Font;
		}

		for (int i = 0; i < mUILabel.Count; i++)
		{
			// This writes into the material of the label's bitmap font, not into the label itself.
			mUILabel[i].bitmapFont.material.mainTexture = UITextureManager.Instance.GetObject(mUILabelName[i]) as Texture;
		}

		for (int i = 0; i < mText.Count; i++)
		{
			mText[i].font = UITextureManager.Instance.GetObject(mTextName[i]) as Font;
		}
	}

	/// <summary>
	/// Returns false and leaves both lists unchanged if the label is already recorded, which keeps
	/// mLabel and mLabelName aligned. Two different labels may share one path.
	/// </summary>
	public bool AddFont(UILabel label, string texturePath)
	{
		if (!mLabel.Contains(label))
		{
			this.mLabel.Add(label);
			mLabelName.Add(texturePath);
			return true;
		}
		return false;
	}

	public bool AddTextFont(Text text, string texturePath)
	{
		if (!mText.Contains(text))
		{
			this.mText.Add(text);
			mTextName.Add(texturePath);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Follows the same duplicate rule as AddFont, but the recorded label has its bitmap font
	/// material retextured instead of receiving a TrueType font.
	/// </summary>
	public bool AddUIFont(UILabel label, string texturePath)
	{
		if (!mUILabel.Contains(label))
		{
			this.mUILabel.Add(label);
			mUILabelName.Add(texturePath);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 添加UITexture资源的依赖
	/// </summary>
	/// <param name="tex">Tex.</param>
	/// <param name="texturePath">Texture path.</param>
	public bool AddUITexture( UITexture tex,  string texturePath)
	{
		// Contains compares against the UITexture list only. A second call with the same widget
		// but a new path is rejected, so the first path stays in use.
		if (!this.mTexture.Contains(tex))
		{
			this.mTexture.Add(tex);
			mTextureName.Add(texturePath);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Rejects a material that is already in mMats. On success, the path is appended at the same
	/// index.
	/// </summary>
	public bool AddMat(Material mat, string texturePath)
	{
		if (!mMats.Contains(mat))
		{
			this.mMats.Add(mat);
			mMatName.Add(texturePath);

			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses a separate list from AddMat, so one material can be registered in both and receive both
	/// a main texture and an alpha texture.
	/// </summary>
	public bool AddMatDouble(Material mat, string texturePath)
	{
		if (!mDoubleMats.Contains(mat))
		{
			mDoubleMats.Add(mat);
			mDoubleMatName.Add(texturePath);

			return true;
		}
		return false;
	}

	/// <summary>
	/// Empties the main-material, UITexture, TrueType-label and bitmap-label pairs. m_idAddTexture
	/// is not reset, so an instance that has already been enabled will not assign entries added
	/// afterwards.
	/// </summary>
	public void Clear()
	{
		mMats.Clear();
		mMatName.Clear();
		mTexture.Clear();
		mTextureName.Clear();
		mLabel.Clear();
		mLabelName.Clear();
		mUILabel.Clear();
		mUILabelName.Clear();
	}
}
