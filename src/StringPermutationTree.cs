/*
 * String front end to a char-keyed permutation tree. Each method turns the string into a char
 * array and passes it on, lower-casing it first unless case sensitivity is requested. Keys added
 * case-insensitively are stored lower-case, so only a lookup that yields the same characters will
 * match them.
 */
using System.Collections.Generic;

public class StringPermutationTree<DataType> : PermutationTree<char, DataType>
{
    public StringPermutationTree() : base()
    {
    }

    public void Add(string pKeys, DataType pData, bool pCaseSensitive = false)
    {
        if (!pCaseSensitive)
        {
            pKeys = pKeys.ToLower();
        }

        Add(pKeys.ToCharArray(), pData);
    }

    public List<DataType> GetData(string pKeys, bool pCaseSensitive = false)
    {
        if (!pCaseSensitive)
        {
            pKeys = pKeys.ToLower();
        }

        return GetData(pKeys.ToCharArray());
    }

    public List<DataType> GetDataInChildren(string pKeys, bool pCaseSensitive = false)
    {
        if (!pCaseSensitive)
        {
            pKeys = pKeys.ToLower();
        }
        
        return GetDataInChildren(pKeys.ToCharArray());
    }
}
