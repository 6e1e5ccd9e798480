/*
 * Runs the save-selection menu: three game buttons are labelled from _gameTexts, and the label
 * "New Game" marks an unused save. Choosing a button stores its 1-based number in the static
 * _newGame, which Inventory reads at Start. It also highlights that button and saves the labels
 * through SaveSystem. Delete wipes and recreates one save's data directories, and Play loads scene
 * 3 only for a used save with a non-empty label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class Load : MonoBehaviour
{
    public SaveName sn;
    public SaveSettings ss;

    public PlayerEditor pe;

    [HideInInspector] public List<GameObject> _games = new List<GameObject>();
    public Button Back;
    public TMP_Text _mainText;
    public TMP_Text _placeHolder;
    public TMP_Text _userInputText;
    public GameObject _playerButton;
    public GameObject _createButton;
    public GameObject _gamesRoot;

    [HideInInspector] public int Game;
    [HideInInspector] public GameObject _player;
    [HideInInspector] public List<string> _gameTexts;
    /// <summary>
    /// Static, so it can be read without a Load reference; holds the 1-based number of the selected
    /// save.
    /// </summary>
    public static int _newGame;

    /// <summary>
    /// Number of the game-selection save, set to 1 in Start and not changed in this class.
    /// </summary>
    private int _saveName;

    private void Awake()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
        foreach (Transform child in _gamesRoot.transform)
        {
            _games.Add(child.gameObject);
        }
    }

    void Start()
    {
        // Highlights the first button by default, matching _newGame = 1.
        Color(0, 0, 1);
        _newGame = 1;
        _saveName = 1;
        Directory.CreateDirectory(Application.persistentDataPath + "/GameSelection" + _saveName);
        // All three saves start as "New Game" until LoadGameSelection replaces the list.
        _gameTexts = new List<string>();
        _gameTexts.Add("New Game");
        _gameTexts.Add("New Game");
        _gameTexts.Add("New Game");
        _playerButton.SetActive(false);

        pe.LoadLook();

        string path = Application.persistentDataPath + "/GameSelection" + _saveName + "/data";
        if (File.Exists(path))
        {
            LoadGameSelection();
        }

        // The player preview is shown only when the first save is in use.
        if (CheckText(0))
        {
            _player.SetActive(false);
        }
        else
        {
            _player.SetActive(true);
        }

        UpdateTexts();
    }

    void Update()
    {
        //delete sample save
        if (Input.GetKey(KeyCode.U) && Input.GetKey(KeyCode.LeftControl))
        {
            DeleteSampleSave();
        }
    }

    /// <summary>
    /// Deletes the data directories of save 0 with their contents and recreates them empty. Update
    /// calls this every frame while Ctrl+U is held.
    /// </summary>
    void DeleteSampleSave()
    {
        List<string> temp = new List<string>();

        temp.Add(Application.persistentDataPath + "/MapData" + 0);
        temp.Add(Application.persistentDataPath + "/SeedData" + 0);
        temp.Add(Application.persistentDataPath + "/CameraPosData" + 0);

        temp.Add(Application.persistentDataPath + "/Inventory" + 0);

        temp.Add(Application.persistentDataPath + "/Player" + 0);

        temp.Add(Application.persistentDataPath + "/Sun" + 0);

        temp.Add(Application.persistentDataPath + "/PlayerLook" + 0);
        temp.Add(Application.persistentDataPath + "/Light" + 0);

        for (int i = 0; i < temp.Count; i++)
        {
            if (Directory.Exists(temp[i]))
            {
                Directory.Delete(temp[i], true);
            }
            Directory.CreateDirectory(temp[i]);
        }
    }

    /// <summary>
    /// Copies each label to its button's first child text, so _gameTexts needs at least as many
    /// entries as _games.
    /// </summary>
    void UpdateTexts()
    {
        for (int i = 0; i < _games.Count; i++)
        {
            _games[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = _gameTexts[i];
        }
    }

    /// <summary>
    /// Selects save i (1-based). If that save is in use, it shows the player and reloads the look.
    /// It then highlights the button and saves the selection.
    /// </summary>
    public void TxT(int i)
    {
        _newGame = i;

        if (CheckText(i - 1))
        {
            _player.SetActive(false);
        }
        else
        {
            _player.SetActive(true);
            pe.LoadLook();
        }

        //change Color of p
        Color(0, 0, i);

        SaveGameSelection();
    }

    /// <summary>
    /// A save counts as unused exactly when its label is "New Game".
    /// </summary>
    bool CheckText(int i)
    {
        if(_gameTexts[i] == "New Game")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes the selection and then reads it back, so _gameTexts becomes whatever SaveSystem
    /// returns.
    /// </summary>
    public void GetUserInput()
    {
        SaveGameSelection();

        LoadGameSelection();
    }

    public void SaveGameSelection()
    {
        UpdateTexts();
        SaveSystem.SaveGameSelection(this, _saveName);
    }

    public void LoadGameSelection()
    {
        GameSelectionData data = SaveSystem.LoadGameSelection(_saveName);

        _gameTexts = data._gameTexts;
        UpdateTexts();
    }

    /// <summary>
    /// Resets the save numbered by ss._settings (1-based) to "New Game", then deletes each of its
    /// data directories with their contents and recreates them empty. The create button then moves
    /// beside that save's button, at y 300, 0 or -300.
    /// </summary>
    public void Delete()
    {
        _player.SetActive(false);
        _createButton.SetActive(true);
        ss._buttons.SetActive(false); 
        int game = ss._settings;
        _gameTexts[game - 1] = "New Game";
        UpdateTexts();

        List<string> temp = new List<string>();

        temp.Add(Application.persistentDataPath + "/MapData" + game);
        temp.Add(Application.persistentDataPath + "/SeedData" + game);
        temp.Add(Application.persistentDataPath + "/CameraPosData" + game);

        temp.Add(Application.persistentDataPath + "/Inventory" + game);

        temp.Add(Application.persistentDataPath + "/Player" + game);

        temp.Add(Application.persistentDataPath + "/Sun" + game);

        temp.Add(Application.persistentDataPath + "/PlayerLook" + game);
        temp.Add(Application.persistentDataPath + "/Light" + game);

        for (int i = 0; i < temp.Count; i++)
        {
            if (Directory.Exists(temp[i]))
            {
                Directory.Delete(temp[i],true);
            }
            Directory.CreateDirectory(temp[i]);
        }

        //reset pos
        if (ss._settings == 1)
        {
            _createButton.transform.localPosition = new Vector3(1500, 300, -10);
            Color(0, 0, 1);
        }
        else if (ss._settings == 2)
        {
            _createButton.transform.localPosition = new Vector3(1500, 0, -10);
            Color(0, 0, 2);
        }
        else if (ss._settings == 3)
        {
            _createButton.transform.localPosition = new Vector3(1500, -300, -10);
            Color(0, 0, 3);
        }

        SaveGameSelection();

        pe.LoadLook();
    }

    /// <summary>
    /// Starts the game only for a used save with a non-empty label. Otherwise the placeholder text
    /// turns red for 0.2 s through Wrong.
    /// </summary>
    public void Play()
    {
        if (!CheckText(_newGame - 1) && _gameTexts[_newGame - 1] != "")
        {
            GetUserInput();
            SceneManager.LoadScene(3);
        }
        else
        {
            _placeHolder.GetComponent<TextMeshProUGUI>().color = new Color(1, 0, 0);
            StartCoroutine(Wrong());
        }
    }

    public void BackMenu()
    {
        SaveGameSelection();
        SceneManager.LoadScene(0);
    }


    /// <summary>
    /// Sets the normal, highlighted and pressed colours of every save button to grey 0.5. It then
    /// gives button i (1-based) normalColor and highlightedColor as grey levels, with pressed
    /// matching highlighted. Callers pass 0, 0, so the selected button is black.
    /// </summary>
    void Color(float normalColor, float highlightedColor ,int i)
    {
        
        float selectedColorValue = 0.5f;

        for (int j = 0; j < _games.Count; j++)
        {
            ColorBlock cb = _games[j].GetComponent<Button>().colors;
            cb.normalColor = new Color(selectedColorValue, selectedColorValue, selectedColorValue);
            _games[j].GetComponent<Button>().colors = cb;
            cb.highlightedColor = new Color(selectedColorValue, selectedColorValue, selectedColorValue);
            _games[j].GetComponent<Button>().colors = cb;
            cb.pressedColor = new Color(selectedColorValue, selectedColorValue, selectedColorValue);
            _games[j].GetComponent<Button>().colors = cb;
        }
        ColorBlock cb2 = _games[i - 1].GetComponent<Button>().colors;
            cb2.normalColor = new Color(normalColor, normalColor, normalColor);
            _games[i - 1].GetComponent<Button>().colors = cb2;
            cb2.highlightedColor = new Color(highlightedColor, highlightedColor, highlightedColor);
            _games[i - 1].GetComponent<Button>().colors = cb2;
            cb2.pressedColor = new Color(highlightedColor, highlightedColor, highlightedColor);
            _games[i - 1].GetComponent<Button>().colors = cb2;
    }

    /// <summary>
    /// Restores the placeholder colour to grey after 0.2 s.
    /// </summary>
    IEnumerator Wrong()
    {
        yield return new WaitForSeconds(0.2f);
        _placeHolder.GetComponent<TextMeshProUGUI>().color = new Color(0.5f, 0.5f, 0.5f);
    }
}
