/*
 * Serializable holder for an editor's colour list, holding the same list object as
 * PlayerEditor._colors.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerLookData
{
    public List<string> _colors = new List<string>();

    public PlayerLookData (PlayerEditor playerEditor)
    {
        _colors = playerEditor._colors;

    }
}
