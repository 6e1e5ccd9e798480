/*
 * Runs the save-name panel for the 1-based game slots: it shows the panel's children, fills the
 * input placeholder from l._gameTexts, and writes a typed name back into the selected slot.
 * userInput and Cancel work as a pair: userInput hides the game list and moves the player preview
 * into view, and Cancel undoes that using the stored position. _renameActive, set by
 * SaveSettings.openSettings(), decides which screen Cancel returns to, and it is cleared after
 * saving or cancelling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class SaveName : MonoBehaviour
{
    public Load l;
    public SaveSettings ss;
    public PlayerAnims pa;
    public PlayerEditor pe;

    public TMP_InputField _save;
    public GameObject _gameSelectionText;
    public GameObject _saveGames;

    [HideInInspector] public bool _renameActive;
    [HideInInspector] public string _gameName;

    private int _settings;
    /// <summary>
    /// Player position saved by userInput and put back by Cancel on the non-rename path.
    /// </summary>
    private Vector3 _prePlayerPosition;

    void Start()
    {
        // The panel starts hidden while _saveGames stays visible.
        SetActivity(false);
        _saveGames.SetActive(true);
    }

    public void GetUserInput()
    {
        // Slots are 1-based, so slot 2 reads _gameTexts[1].
        _settings = ss._settings;
        _save.placeholder.GetComponent<TextMeshProUGUI>().text = l._gameTexts[_settings - 1];
        _save.text = "";
        SetActivity(true);
    }

    public void SetActivity(bool active)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(active);
        }
        // Child index 2 is switched off whatever the value of active; the panel needs at least
        // three children or GetChild throws.
        transform.GetChild(2).gameObject.SetActive(false);
    }

    public void userInput()
    {
        for (int i = 0; i < l._games.Count; i++)
        {
            l._games[i].gameObject.SetActive(false);
        }
        l._createButton.gameObject.SetActive(false);
        l.Back.gameObject.SetActive(false);
        l._mainText.gameObject.SetActive(false);

        ss._saveButton.SetActive(true);
        ss._checkButton.SetActive(false);

        // Stored before the move so that Cancel can restore it.
        _prePlayerPosition = l._player.transform.position;
        l._player.transform.position = new Vector3(0, -1, -10);
        l._player.SetActive(true);
        l._playerButton.SetActive(true);
        l._playerButton.transform.position = new Vector3(0, 0, -11);
        // Only an unused slot, whose text is exactly "New Game", gets the placeholder and a fresh
        // character from pe.
        if(l._gameTexts[Load._newGame-1] == "New Game")
        {
            _save.placeholder.GetComponent<TextMeshProUGUI>().text = l._gameTexts[Load._newGame-1];
            pe.newCharacter(Load._newGame);
        }
        SetActivity(true);
    }

    public void GetUserInput(int i)
    {
        // Opens the panel only for an unused slot; a named slot leaves it hidden.
        if(l._gameTexts[i-1] == "New Game")
        {
            _save.placeholder.GetComponent<TextMeshProUGUI>().text = l._gameTexts[i-1];
            SetActivity(true);
        }
    }

    public void SaveUsersName()
    {
        // An empty field keeps the slot's current name; any other text replaces it.
        if(_save.text != "")
        {
            _gameName = _save.text;
            l._gameTexts[Load._newGame-1] = _save.text;
        }
        _save.text = "";
        // _renameActive stays true for 0.2 s after saving, and then Wait clears it.
        StartCoroutine(Wait());
    }

    public void Cancel()
    {
        l._player.SetActive(true);
        // Rename mode returns to the play menu. Otherwise the game list, the buttons and the
        // player position stored by userInput are restored.
        if (_renameActive)
        {
            ss._playMenuButtons.SetActive(true);
            _gameSelectionText.SetActive(true);
            ss._saveMenu.SetActive(true);
        }
        else
        {
            for (int i = 0; i < l._games.Count; i++)
            {
                l._games[i].gameObject.SetActive(true);
            }
            l._createButton.gameObject.SetActive(true);
            l.Back.gameObject.SetActive(true);
            l._mainText.gameObject.SetActive(true);

            l._player.SetActive(false);
            l._playerButton.SetActive(false);
            l._player.transform.position = _prePlayerPosition;
            _save.text = "";
            // The create button comes back only if the slot was left unnamed.
            if(l._gameTexts[Load._newGame-1] == "New Game")
            {
                ss._createButton.SetActive(true);
            }
        }
        ss._back.gameObject.SetActive(true);
        SetActivity(false);
        _renameActive = false;
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.2f);
        _renameActive = false;
    }
}
