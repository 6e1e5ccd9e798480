/*
 * A serializable holder for the list of game texts taken from a Load instance.
 */
using System.Collections.Generic;

[System.Serializable]
public class GameSelectionData
{
    public List<string> _gameTexts;

    public GameSelectionData (Load load)
    {
        _gameTexts = load._gameTexts;
    }
}
