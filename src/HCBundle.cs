/*
 * Serializable hard-currency bundle definition; NeedsBadge returns true only when Badge is
 * non-empty and is not the string "0".
 */
using System;

[Serializable]
public class HCBundle
{
    public string Name;

    public int Value;

    public decimal Price;

    public string Icon;

    public string ProductID;

    public string Badge;

    public bool NeedsBadge()
    {
        if (string.IsNullOrEmpty(this.Badge))
        {
            return false;
        }
        if (this.Badge == "0")
        {
            return false;
        }
        return true;
    }
}
