/*
 * Collects resource names with their ResType for preloading.
 */
using System.Collections.Generic;
using Logic;

public class ResPreLoadDict
{
    private Dictionary<string, ResType> m_kDictRes;

    public void AddResPreLoad (string name, ResType resType)
    {
        // The dictionary is created on the first add, so GetDict returns null until then.
        if (null == m_kDictRes)
        {
            m_kDictRes = new Dictionary<string, ResType>();
        }
        // Adding a name again overwrites its type.
        m_kDictRes[name] = resType;
    }

    public Dictionary<string, ResType> GetDict ()
    {
        return m_kDictRes;
    }
}
