/*
 * Serializable wrapper around the list of localisation rows.
 */
using System.Collections.Generic;

[System.Serializable]
public class LocalisationHolder
{
    public List<LocalisationData> Localisation;
}
