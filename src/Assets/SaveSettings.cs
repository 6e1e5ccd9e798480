/*
 * Tracks the selected 1-based game slot and moves the per-slot menu to match. A named slot gets
 * the option buttons, and an unused "New Game" slot gets the create button. Update waits until
 * l._gameTexts is filled, then lays out slot 1 once. openSettings() switches SaveName into rename
 * mode through its _renameActive flag, and both it and openSettings2 raise _settingsMenu to 1 for
 * 0.1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SaveSettings : MonoBehaviour
{
    public Load l;
    public SaveName sn;
    
    public Button _back;
    public GameObject _buttons;
    public GameObject _createButton;
    public GameObject _saveMenu;
    public GameObject _playMenuButtons;
    public GameObject _saveButton;
    public GameObject _checkButton;
    public GameObject _gameSelectionText;

    [HideInInspector] public int _button;
    [HideInInspector] public int _settings;
    [HideInInspector] public int _settingsMenu;

    /// <summary>
    /// Guards the one-time layout in Update.
    /// </summary>
    private bool start;

    private void Start()
    {
        _buttons.SetActive(false);
        start = false;
        _settings = 1;
        // This class's slot and the shared Load._newGame both start at slot 1.
        Load._newGame = 1;
    }

    void Update()
    {
        // An empty first entry means the game texts are not filled yet, so the check repeats every
        // frame until they are.
        if(!start && l._gameTexts[0] != "")
        {
            start = true;
            if(l._gameTexts[0] != "New Game")
            {
                _buttons.SetActive(true);
                _createButton.SetActive(false);
                _buttons.transform.localPosition = new Vector3(1200, 300, 0);
                // Turning _saveMenu off and then on re-runs OnDisable and OnEnable on its
                // components.
                _saveMenu.SetActive(false);
                _saveMenu.SetActive(true);
            }
            else
            {
                _createButton.SetActive(true);
                _createButton.transform.localPosition = new Vector3(1500, 300, -10);
            }
            
        }
    }

    public void openSetting()
    {
        // Re-applies the layout for the slot that is already selected.
        openSettings(_settings);
    }

    public void openSettings(int i)
    {
        _settings = i;
        if(l._gameTexts[i-1] != "New Game")
        {
            _buttons.SetActive(true);
            _createButton.SetActive(false);
            _saveMenu.SetActive(true);
            
            // Slots 1, 2 and 3 place the buttons at y 300, 0 and -300; any other slot number keeps
            // the last position.
            if(i == 1)
            {
                _buttons.transform.localPosition = new Vector3(1200, 300, 0);
            }
            else if(i == 2)
            {
                _buttons.transform.localPosition = new Vector3(1200, 0, 0);
            }
            else if(i == 3)
            {
                _buttons.transform.localPosition = new Vector3(1200, -300, 0);
            }
        }
        else
        {
            _buttons.SetActive(false);
            _createButton.SetActive(true);
            if(i == 1)
            {
                // The create button uses the same rows but sits further right at x 1500 and at z
                // -10.
                _createButton.transform.localPosition = new Vector3(1500, 300, -10);
            }
            else if(i == 2)
            {
                _createButton.transform.localPosition = new Vector3(1500, 0, -10);
            }
            else if(i == 3)
            {
                _createButton.transform.localPosition = new Vector3(1500, -300, -10);
            }
        }
    }

    public void openSettings()
    {
        l._player.SetActive(false);
        _playMenuButtons.SetActive(false);
        _gameSelectionText.SetActive(false);
        _saveMenu.SetActive(false);

        // Makes SaveName.Cancel return to the play menu instead of the game list.
        sn._renameActive = true;
        // The check button replaces the save button while renaming.
        _checkButton.SetActive(true);
        _saveButton.SetActive(false);
        _back.gameObject.SetActive(false);
        _settingsMenu = 1;
        StartCoroutine(ResetSettingsMenu());
    }

    public void openSettings2()
    {
        _settingsMenu = 1;
        _createButton.SetActive(true);
        StartCoroutine(ResetSettingsMenu());
    }

    /// <summary>
    /// _settingsMenu reads 1 for 0.1 s after either opener and then drops to 0. A second call
    /// within that time starts another coroutine, and whichever coroutine finishes first resets the
    /// value.
    /// </summary>
    IEnumerator ResetSettingsMenu()
    {
        yield return new WaitForSeconds(.1f);
        _settingsMenu = 0;
    }
}
