/*
 * A multi-layer health bar for one unit. Health is split into bars of OneBloodHp each, drawn with
 * BloodColorCount colored sprites that cycle by bar count. Each frame Update reads the unit's HP
 * and derives the number of full bars and the top color. It restacks the sprite depths and redraws
 * the digit sprites only when that count changes, but refills the top sprite every frame. SetUnit
 * must come first; until then each frame logs an error.
 */
using UnityEngine;
using Logic;

public class WorldBloodBar : UIBase 
{
    /// <summary>
    /// Indexed by color index, so it needs at least BloodColorCount entries.
    /// </summary>
    public  UISprite[]          Blood;
    /// <summary>
    /// Digit sprites, filled from index 0 with one digit per sprite name.
    /// </summary>
    public  UISprite[]          m_BloodCout;

    public int ShowColorIdex= 0;

    public int NowHp = 0;     //当前血量
    int BloodCount = 0;  //血条数
    int MaxHp = 500000;       //最大血量50万
    int OneBloodHp = 50000;  //一条血量5万


    int BloodColorCount =5;//血条颜色的总数
    /// <summary>
    /// Starts at −1 so the first UpdateBlood always runs the full layout.
    /// </summary>
    int oldBloodCount = -1;

    Logic.BeUnit m_kBeUnit = null;

    int iThousand = 0;
    int iHundred = 0;
    int iTen = 0;
    int iUnit = 0;

    static public string GetUIName_Impl()
    {
        return "Blood/WorldBlood";
    }

    /// <summary>
    /// The current color sits on top at depth 2 and is partly filled. The previous color sits under
    /// it, full, at depth 1, so the drained part shows the next bar. All other colors sit at depth
    /// −1. With no full bars left, nothing is drawn beneath the top layer.
    /// </summary>
    void SetBlood()
    {
        for (int i = 0; i < BloodColorCount;i++ )
        {
            if (BloodCount >= 1)
            {
                if (i == ShowColorIdex)
                {
                    Blood[i].depth = 2;
                    SetBloodFillAmount(i);
                }
                else if (i == ((ShowColorIdex - 1 ) >= 0 ? ( ShowColorIdex - 1 ):( BloodColorCount - 1)))
                {
                    Blood[i].depth = 1;
                    Blood[i].fillAmount = 1;
                }
                else
                {
                    Blood[i].depth = -1;
                    Blood[i].fillAmount = 1;
                }
            }
            else
            {
                if (i == ShowColorIdex)
                {
                    Blood[i].depth = 2;
                    SetBloodFillAmount(i);
                }
                else
                {
                    Blood[i].depth = -1;
                    Blood[i].fillAmount = 1;
                }
            }
        }
    }


    public void SetUnit(Logic.BeUnit kBeUnit)
    {
        if (kBeUnit == null)
        {
            Log.Error("WorldBoos传进来的kBeUnit是空的！");
            return;
        }
        m_kBeUnit = kBeUnit;
        if (StaticData.KUnitTableInfo.Get(kBeUnit.ActGetUnitTypeID()) != null)
        {
            MaxHp = StaticData.KUnitTableInfo.Get(kBeUnit.ActGetUnitTypeID()).iHp;
        }
        Show();
    }

    void SetBloodSprite()
    {
        if(BloodCount <= 0)
        {
            for(int i= 0;i<m_BloodCout.Length;i++)
            {
                m_BloodCout[i].gameObject.SetActive(false);
            }
        }
        else
        {
            int j = 0;

            // Leading zeros are skipped, but once a digit has been placed, later zeros are kept.
            // For example, 12 shows "1","2" and 105 shows "1","0","5"; the unused sprites are
            // hidden.
            iThousand = BloodCount / 1000;
            iHundred = BloodCount / 100 % 10;
            iTen = BloodCount / 10 % 10;
            iUnit = BloodCount % 10;

            if (iThousand > 0)
            {
                m_BloodCout[j].spriteName = iThousand.ToString();
                ++j;
            }
            if (iHundred > 0 || j != 0)
            {
                m_BloodCout[j].spriteName = iHundred.ToString();
                ++j;
            }
            if (iTen > 0 || j != 0)
            {
                m_BloodCout[j].spriteName = iTen.ToString();
                ++j;
            }
            if (iUnit > 0 || j!= 0)
            {
                m_BloodCout[j].spriteName = iUnit.ToString();
                ++j;
            }
            for (int i = 0; i < j; i++)
            {
                m_BloodCout[i].gameObject.SetActive(true);
            }
            for (int i = j; i < m_BloodCout.Length;i++)
            {
                m_BloodCout[i].gameObject.SetActive(false);
            }
        }
    }

    //设置FillAmount
    void SetBloodFillAmount(int Idex)
    {
        // Fills with the remainder of one bar. For example, NowHp 123000 gives 23000 / 50000 =
        // 0.46. An exact multiple fills to 0 while the full layer beneath shows.
        Blood[Idex].fillAmount = (float)(NowHp % OneBloodHp) / (float)OneBloodHp;
    }

    /// <summary>
    /// Only stores the values; UpdateBlood overwrites NowHp from the unit every frame.
    /// </summary>
    public void SetBlood(int iMaxHp, int iNowHp)
    {
        MaxHp = iMaxHp;
        NowHp = iNowHp;
    }

    void Update() 
    {
        UpdateBlood();
    }

    void UpdateBlood()
    {
        // The bar hides whenever GameUI is inactive.
        if(!UISystem.GetUI<GameUI>().gameObject.activeSelf)
        {
            Hide();
            return;
        }

        if (m_kBeUnit == null)
        {
            Log.Error("WorldBoos传进来的kBeUnit是空的！");
            return;
        }
        NowHp = m_kBeUnit.KAttr.IUnitHp;
        if(NowHp <= 0)
        {
            NowHp = 0;
            Hide();
            return;
        }

        // For example, NowHp 123000 gives BloodCount 2 and, with 5 colors, ShowColorIdex 2.
        BloodCount = NowHp / OneBloodHp;
        ShowColorIdex = BloodCount % BloodColorCount;


        // Depth and digit layout change only when the full-bar count changes.
        if (oldBloodCount != BloodCount)
        {
            oldBloodCount = BloodCount;
            SetBlood();
            SetBloodSprite();
        }

        //写入Slider
        SetBloodFillAmount(ShowColorIdex);
    }
}
