/*
 * Serializable experiment row; VariantInteger parses the text after the first hyphen, so "B-2"
 * yields 2, and text with no hyphen is parsed whole.
 */
using System;
using UnityEngine;

[Serializable]
public class ExperimentData
{
    public string Area;
    public string Group;
    public string Variant;
    public int Weighting;

    public int VariantInteger
    {
        get
        {
            return int.Parse(Variant.Substring(Variant.IndexOf("-") + 1));
        }
    }
}
