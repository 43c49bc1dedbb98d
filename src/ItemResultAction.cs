/*
 * Holds the two positions, SellPos and UsePos, where reward tweens start. It exposes the one
 * chosen for the last sell or use through a static instance: SetItemResultType picks the position
 * and TweenFrom reads it.
 */
using UnityEngine;

public class ItemResultAction : MonoBehaviour {

    public enum Enum_ItemResultType
    {
        EIR_SELLITEM,
        EIR_USEITEM
    }

    Transform m_from;

    Transform usePos;
    Transform sellPos;

    Enum_ItemResultType itemType;
    int iUseCount = 1;

    private static ItemResultAction m_Inst = null;
    public static ItemResultAction Instance
    {
        get
        {
            return m_Inst;
        }
    }
    void Awake()
    {
        // Awake registers only the first instance, but Start reassigns it unconditionally, so the
        // last one started wins.
        if (m_Inst == null)
        {
            m_Inst = this;
        }
    }
    void OnDestroy()
    {
        m_Inst = null;
    }

    public Transform TweenFrom
    {
        get
        {
            return m_from;
        }
        set
        {
            m_from = value;
        }
    }

	void Start () {
        // The positions are found in Start; a SetItemResultType call before then sets TweenFrom to
        // null.
        sellPos = UISystem.FindChild( gameObject, "SellPos");
        usePos = UISystem.FindChild(gameObject, "UsePos");

        m_Inst = this;
	}

    public void SetItemResultType(Enum_ItemResultType _type)
    {
        itemType = _type;
        switch (itemType)
        {
            case Enum_ItemResultType.EIR_SELLITEM:
                m_from = sellPos;
                break;
            case Enum_ItemResultType.EIR_USEITEM:
                m_from = usePos;
                break;
            default:
                break;
        }
    }

}
