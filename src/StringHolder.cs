/*
 * A ScriptableObject holding an array of strings, assigned directly by its constructor.
 */
using System;
using UnityEngine;

[Serializable]
public class StringHolder : ScriptableObject
{
    public string[] content;

    public StringHolder(string[] strs)
    {
        content = strs;
    }

}
