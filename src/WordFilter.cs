using System;

internal static class WordFilter
{
    /// <summary>
    /// The last two entries are the literal two-character text backslash-r and backslash-n, not
    /// control characters.
    /// </summary>
    public static string[] m_ForbiddenChar = new string[]{" ", "/", "\\", ":", "*", "?",
        "\"", "<", ">", "|", "\r", "\n", "\\r", "\\n"};

    /// <summary>
    /// False if any forbidden entry appears; a null word throws.
    /// </summary>
    static public bool isValid(string szWord)
    {
        /////////////////////
        //NetValid check
        //should be  filtered in server side
        //////////////////
        foreach (string szForbiddenChar in m_ForbiddenChar)
        {
            if (szWord.IndexOf(szForbiddenChar) != -1)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Removes every forbidden entry in list order; the result can be empty.
    /// </summary>
    static public string ToValid(string szWord)
    {
        /////////////////////
        //NetValid check
        //should be  filtered in server side
        //////////////////
        string szNew = szWord;
        foreach (string szForbiddenChar in m_ForbiddenChar)
        {
            if (szNew.IndexOf(szForbiddenChar) != -1)
            {
                string szReplace = string.Empty;// prefer to replace to empty string
                szNew = szNew.Replace(szForbiddenChar, szReplace);
            }
        }
        return szNew;
    }

    /// <summary>
    /// Same removal, returning true when anything was removed.
    /// </summary>
    static public bool ToValid(string szWord, out string szNew)
    {
        /////////////////////
        //NetValid check
        //should be  filtered in server side
        //////////////////
        szNew = szWord;
        bool bFirvolous = false;
        foreach (string szForbiddenChar in m_ForbiddenChar)
        {
            if (szNew.IndexOf(szForbiddenChar) != -1)
            {
                bFirvolous = true;
                string szReplace = string.Empty;// prefer to replace to empty string
                szNew = szNew.Replace(szForbiddenChar, szReplace);
            }
        }
        return bFirvolous;
    }
}
