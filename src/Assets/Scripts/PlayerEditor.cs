/*
 * Lets the player tint thirteen body-part sprites, found by scene path in Start and kept in four
 * groups, through a hex input field, and keeps the tints as hex strings in _colors for a save
 * slot. The flat _colors index runs head, arms, body, legs in Start's order, so each group's
 * offset is the sum of the earlier group counts. Button handlers step _part and _all through a
 * small menu state, and Update paints the field's colour onto what they select. SaveLook copies
 * the shown tints into _colors and saves; LoadLook repaints from the stored strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PlayerEditor : MonoBehaviour
{
    /// <summary>
    /// Used only when closing from the main menu, to call TransformToNormalPosition.
    /// </summary>
    public PlayerAnims pa;
    /// <summary>
    /// Switched off while the editor is open outside the main menu, and back on when it closes.
    /// </summary>
    public SaveName sn;
    /// <summary>
    /// One hex string per part, without '#': indexes 0-5 head, 6-7 arms, 8 body, 9-12 legs, in the
    /// order Start adds the parts. PlayerLookData takes this list by reference when built from this
    /// editor.
    /// </summary>
    [HideInInspector]
    public List<string> _colors = new List<string>();
    public Canvas _playerEditor;
    public GameObject _player;
    public GameObject _backToMenu;
    public GameObject _buttons;
    public GameObject _backButton;
    /// <summary>
    /// Its fourth child (GetChild(3)) must carry the InputField that every colour read and write in
    /// this class uses.
    /// </summary>
    public GameObject _colorPicker;
    public GameObject _saveButton;
    public GameObject _playersButton;
    public GameObject _menu;
    /// <summary>
    /// Group panels by index: 0 head, 1 arms, 2 body, 3 legs; SelectAll reaches them as parts - 2.
    /// </summary>
    public GameObject[] _playerPartButtons;

    /// <summary>
    /// Either flag turns on the validated live colour preview in Update and hides the editor in
    /// Start; _mainMenu also fixes the save slot to 4.
    /// </summary>
    public bool _playMenu;
    public bool _mainMenu;

    private List<GameObject> _headParts;
    private List<GameObject> _arms;
    private List<GameObject> _bodyParts;
    private List<GameObject> _legs;

    /// <summary>
    /// Save slot for the look: 4 in the main menu, otherwise Load._newGame. LoadLook recomputes it
    /// on every call.
    /// </summary>
    private int _newGame;
    /// <summary>
    /// Group colouring mode: 0 off, 1 every part, 2 head, 3 arms, 4 body, 5 legs. All() paints by
    /// it each frame, and SaveLook checks it against _part.
    /// </summary>
    private int _all;
    /// <summary>
    /// Index of the edited part inside its group's list, not inside _colors.
    /// </summary>
    private int _specificPart;
    /// <summary>
    /// Menu level: 0 top buttons, 1 a group chosen, 2-5 editing head, arms, body or legs (one part,
    /// or the whole group when _all matches).
    /// </summary>
    private int _part;
    // Start is called before the first frame update
    void Start()
    {
        // Creates every slot folder before LoadLook reads from one.
        BuildFiles();

        _all = 0;

        _headParts = new List<GameObject>();
        _arms = new List<GameObject>();
        _bodyParts = new List<GameObject>();
        _legs = new List<GameObject>();

        // The order of these Adds fixes the _colors indexes. GameObject.Find returns null for a
        // missing object, and the later GetComponent calls on that entry would then throw.
        _headParts.Add(GameObject.Find("Player/Head"));
        _headParts.Add(GameObject.Find("Player/Eye"));
        _headParts.Add(GameObject.Find("Player/Ear"));
        _headParts.Add(GameObject.Find("Player/Hat"));
        _headParts.Add(GameObject.Find("Player/EyeLid"));
        _headParts.Add(GameObject.Find("Player/EyeBrow"));
        _arms.Add(GameObject.Find("Player/LeftArm"));
        _arms.Add(GameObject.Find("Player/RightArm"));
        _bodyParts.Add(GameObject.Find("Player/Body"));
        _legs.Add(GameObject.Find("Player/LeftLeg"));
        _legs.Add(GameObject.Find("Player/RightLeg"));
        _legs.Add(GameObject.Find("Player/LeftFoot"));
        _legs.Add(GameObject.Find("Player/RightFoot"));
        
        if (_mainMenu)
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/PlayerLook4");
        }

        // Needs the part lists filled first, because it paints through them.
        LoadLook();

        // Starts at menu level 0 with the picker, save button and group panels hidden.
        if (_playMenu || _mainMenu)
        {
            _colorPicker.SetActive(false);
            _saveButton.SetActive(false);
            SetPlayerPartButtons(false);
            _backButton.SetActive(true);
            _playerEditor.gameObject.SetActive(false);
            _buttons.SetActive(true);
            _part = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_playMenu || _mainMenu)
        {
            // The picker text is expected as '#' followed by six hex digits.
            string color = _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text;
            // Checks only the length and the six characters after the first: "#A0A0A0" passes,
            // while "#A0A" or "#GG0000" returns early. This keeps GetColorFromString away from
            // text where its Substring or Convert.ToInt32 calls would throw.
            if (color.Length < 7 || !int.TryParse(color.Substring(1, 6), NumberStyles.AllowHexSpecifier, null, out _))
            {
                return; // until the field holds a whole #RRGGBB the parts keep their colours
            }
            UpdateColor();
        }



        // Runs after UpdateColor. In the menus the early return above means it only ever sees a
        // valid field.
        All();
    }

    /// <summary>
    /// Five slots (0-4) times eight folder names, plus GameSelection1, gives 41 directories.
    /// Directory.CreateDirectory does nothing for a folder that already exists, so this can run on
    /// every start.
    /// </summary>
    private void BuildFiles()
    {
        List<string> filePath = new List<string>();
        for (int i = 0; i <= 4; i++)
        {
            filePath.Add(Application.persistentDataPath + "/MapData" + i);
            filePath.Add(Application.persistentDataPath + "/SeedData" + i);
            filePath.Add(Application.persistentDataPath + "/CameraPosData" + i);
            filePath.Add(Application.persistentDataPath + "/Inventory" + i);
            filePath.Add(Application.persistentDataPath + "/Player" + i);
            filePath.Add(Application.persistentDataPath + "/Sun" + i);
            filePath.Add(Application.persistentDataPath + "/PlayerLook" + i);
            filePath.Add(Application.persistentDataPath + "/Light" + i);
        }

        filePath.Add(Application.persistentDataPath + "/GameSelection1");

        for (int i = 0; i < filePath.Count; i++)
        {
            Directory.CreateDirectory(filePath[i]);
        }
    }

    private void SetPlayerPartButtons(bool active)
    {
        for (int i = 0; i < _playerPartButtons.Length; i++)
        {
            _playerPartButtons[i].SetActive(active);
        }
    }

    /// <summary>
    /// Paints the field's colour onto one part: _part picks the group and _specificPart the entry
    /// within it.
    /// </summary>
    private void UpdateColor()
    {
        string color = _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text;

        string colorString = "";

        // Drops the first character, the '#': "#A0A0A0" becomes "A0A0A0".
        for (int i = 1; i < color.Length; i++)
        {
            colorString += color[i].ToString();
        }

        // _part 0 or 1 matches no branch, so nothing is painted at those menu levels.
        if (_part == 2)
        {
            _headParts[_specificPart].GetComponent<SpriteRenderer>().color = GetColorFromString(colorString);
        }
        else if (_part == 3)
        {
            _arms[_specificPart].GetComponent<SpriteRenderer>().color = GetColorFromString(colorString);
        }
        else if (_part == 4)
        {
            _bodyParts[_specificPart].GetComponent<SpriteRenderer>().color = GetColorFromString(colorString);
        }
        else if (_part == 5)
        {
            _legs[_specificPart].GetComponent<SpriteRenderer>().color = GetColorFromString(colorString);
        }
    }

    private int HexToDec(string hex)
    {
        return Convert.ToInt32(hex, 16);
    }

    /// <summary>
    /// X2 gives at least two upper-case digits: 10 becomes "0A".
    /// </summary>
    private string DecToHex(int value)
    {
        return value.ToString("X2");
    }

    /// <summary>
    /// Example: 0.627 * 255 is about 159.9, which rounds to 160 and gives "A0".
    /// </summary>
    private string FloatNormalizedToHex(float value)
    {
        return DecToHex(Mathf.RoundToInt(value * 255f));
    }

    /// <summary>
    /// Example: "A0" is 160, and 160 / 255 is about 0.627.
    /// </summary>
    private float HexToFloatNormalized(string hex)
    {
        return HexToDec(hex) / 255f;
    }

    /// <summary>
    /// Reads three two-digit pairs from the start of the string, so it needs at least six hex
    /// characters and ignores anything after them; alpha is always 1.
    /// </summary>
    private Color GetColorFromString(string hexString)
    {
        float redValue = HexToFloatNormalized(hexString.Substring(0, 2));
        float greenValue = HexToFloatNormalized(hexString.Substring(2, 2));
        float blueValue = HexToFloatNormalized(hexString.Substring(4, 2));
        Color color = new Color(redValue, greenValue, blueValue);
        return color;
    }

    /// <summary>
    /// Inverse of GetColorFromString, with alpha dropped and no '#': a grey of 0.627 gives
    /// "A0A0A0", so stored strings round-trip through the renderers.
    /// </summary>
    private string GetStringFromColor(Color color)
    {
        string red = FloatNormalizedToHex(color.r);
        string green = FloatNormalizedToHex(color.g);
        string blue = FloatNormalizedToHex(color.b);
        return red + green + blue;
    }

    /// <summary>
    /// Shows the editor and repaints the look saved for the current context's slot.
    /// </summary>
    public void openPlayerEditor()
    {
        if (_mainMenu)
        {
            _playerEditor.gameObject.SetActive(true);
            _buttons.SetActive(true);
            _playersButton.SetActive(false);
            _menu.SetActive(false);
            // The main-menu look lives in slot 4; LoadLook sets the same value again.
            _newGame = 4;
            LoadLook();
            _player.transform.position = new Vector3(-2, -1, 0);
        }
        else
        {
            _playerEditor.gameObject.SetActive(true);
            _buttons.SetActive(true);
            // Outside the main menu, sn stays switched off for as long as the editor is open.
            sn.SetActivity(false);
            _player.transform.position = new Vector3(-2, -1, 0);
            _playersButton.SetActive(false);
            _newGame = Load._newGame;
            LoadLook();
        }
    }

    /// <summary>
    /// Hides every editor panel and restores the scene for the context the editor was opened from.
    /// </summary>
    public void closePlayerEditor()
    {
        SetPlayerPartButtons(false);
        _buttons.SetActive(false);
        _playersButton.SetActive(true);
        _playerEditor.gameObject.SetActive(false);
        if (_mainMenu)
        {
            pa.TransformToNormalPosition();
            _menu.SetActive(true);
        }
        else
        {
            sn.SetActivity(true);
            // Moves the player back to x = 0 from the editor position at x = -2.
            _player.transform.position = new Vector3(0, -1, 0);
        }
    }

    /// <summary>
    /// Seeds slot game with the main-menu look from slot 4 when that file exists, otherwise with
    /// whatever _colors holds. The LoadLook that follows reads from the slot it derives itself (4
    /// in the main menu, else Load._newGame), not from game.
    /// </summary>
    public void newCharacter(int game)
    {
        if (File.Exists(Application.persistentDataPath + "/PlayerLook4/playerLookData"))
        {
            PlayerLookData data = SaveSystem.LoadPlayerLook(4);
            // Assigns the loaded list itself, so _colors and data._colors are the same object
            // afterwards.
            _colors = data._colors;
        }
        SaveSystem.SavePlayerLook(this, game);
        LoadLook();
    }
    
    /// <summary>
    /// Resets every sprite's tint to white, which shows the sprite unchanged. _colors keeps the
    /// stored strings, so LoadLook can restore them.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < _headParts.Count; i++)
        {
            _headParts[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
        }

        for (int i = 0; i < _arms.Count; i++)
        {
            _arms[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
        }

        for (int i = 0; i < _legs.Count; i++)
        {
            _legs[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
        }

        for (int i = 0; i < _bodyParts.Count; i++)
        {
            _bodyParts[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
        }
    }

    /// <summary>
    /// Enters level 1 for the head group: clears all tints, then shades the head parts mid-grey to
    /// mark them.
    /// </summary>
    public void HeadParts()
    {
        Clear();
        _buttons.SetActive(false);
        _playerPartButtons[0].SetActive(true);
        _part = 1;

        for (int i = 0; i < _headParts.Count; i++)
        {
            _headParts[i].GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    /// <summary>
    /// Same steps as HeadParts, for the arms and panel 1.
    /// </summary>
    public void Arms()
    {
        Clear();
        _buttons.SetActive(false);
        _playerPartButtons[1].SetActive(true);
        _part = 1;

        for (int i = 0; i < _arms.Count; i++)
        {
            _arms[i].GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    public void BodyParts()
    {
        Clear();
        _buttons.SetActive(false);
        _playerPartButtons[2].SetActive(true);

        _part = 1;

        for (int i = 0; i < _bodyParts.Count; i++)
        {
            _bodyParts[i].GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    public void Legs()
    {
        Clear();
        _buttons.SetActive(false);
        _playerPartButtons[3].SetActive(true);

        _part = 1;

        for (int i = 0; i < _legs.Count; i++)
        {
            _legs[i].GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    /// <summary>
    /// Enters level 2 for one head part. The _colors index equals part because the head group comes
    /// first. The field is seeded with the stored colour, or with #A0A0A0 when the stored one is
    /// white, and the next Update paints it.
    /// </summary>
    public void EditHead(int part)
    {
        _specificPart = part;

        _part = 2;
        _playerPartButtons[0].SetActive(false);
        _colorPicker.SetActive(true);
        _saveButton.SetActive(true);
        Clear();

        if (_colors[part] != "FFFFFF")
        {
            _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text = "#" + _colors[part];
        }
        else
        {
            _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text = "#A0A0A0";
        }
    }

    public void EditArms(int part)
    {
        _specificPart = part;

        
        _part = 3;
        _playerPartButtons[1].SetActive(false);
        _saveButton.SetActive(true);
        _colorPicker.SetActive(true);



        // Arms start after the head parts: part 1 reads _colors[1 + 6], which is _colors[7].
        if (_colors[part + _headParts.Count] != "FFFFFF")
        {
            _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text = "#" + _colors[part + _headParts.Count];
        }
        else
        {
            _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text = "#A0A0A0";
        }
        
        // Clear runs after the field is seeded here, but before it in EditHead; either way the
        // colour appears only when Update next paints.
        Clear();
    }

    public void EditBody(int part)
    {
        _specificPart = part;

       
        _part = 4;
        _playerPartButtons[2].SetActive(false);
        _saveButton.SetActive(true);
        _colorPicker.SetActive(true);

        // The body offset is heads plus arms, 6 + 2 = 8.
        if (_colors[part + _headParts.Count + _arms.Count] != "FFFFFF")
        {
            _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text = "#" + _colors[part + _headParts.Count + _arms.Count];
        }
        else
        {
            _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text = "#A0A0A0";
        }
        
        Clear();
    }

    public void EditLegs(int part)
    {
        _specificPart = part;

     
        _part = 5;
        _playerPartButtons[3].SetActive(false);
        _saveButton.SetActive(true);
        _colorPicker.SetActive(true);

        // The legs offset is 6 + 2 + 1 = 9, so part 2 reads _colors[11], the third leg entry added
        // in Start.
        if (_colors[part + _headParts.Count + _arms.Count + _bodyParts.Count] != "FFFFFF")
        {
            _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text = "#" + _colors[part + _headParts.Count + _arms.Count + _bodyParts.Count];
        }
        else
        {
            _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text = "#A0A0A0";
        }
        
        Clear();
    }

    /// <summary>
    /// Steps one menu level up. From a group (1) it returns to the top buttons and reloads the
    /// saved look, dropping unsaved tints. From editing (2-5) it returns to that group's panel with
    /// the group shaded. From the top (0) it closes the editor. _all is reset first so All stops
    /// painting.
    /// </summary>
    public void Back()
    {
        _all = 0;

        _colorPicker.SetActive(false);
        _saveButton.SetActive(false);
        
        if (_part == 1)
        {
            _part = 0;
            Clear();
            _buttons.SetActive(true);
            SetPlayerPartButtons(false);
            LoadLook();
            
        }
        else if (_part == 2)
        {
            _part = 1;
            Clear();
            _playerPartButtons[0].SetActive(true);

            for (int i = 0; i < _headParts.Count; i++)
            {
                _headParts[i].GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
            }
        }
        else if (_part == 3)
        {
            _part = 1;
            Clear();
            _playerPartButtons[1].SetActive(true);

            for (int i = 0; i < _arms.Count; i++)
            {
                _arms[i].GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
            }
        }
        else if (_part == 4)
        {
            _part = 1;
            Clear();
            _playerPartButtons[2].SetActive(true);

            for (int i = 0; i < _bodyParts.Count; i++)
            {
                _bodyParts[i].GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
            }
        }
        else if (_part == 5)
        {
            _part = 1;
            Clear();
            _playerPartButtons[3].SetActive(true);

            for (int i = 0; i < _legs.Count; i++)
            {
                _legs[i].GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
            }
        }
        else if (_part == 0)
        {
            Clear();
            LoadLook();
            closePlayerEditor();
        }


    }

    /// <summary>
    /// Enters group colouring: parts 1 means every part, and 2-5 mean a single group. Setting _part
    /// = parts makes Back and SaveLook treat it as that level, so Back from 1 goes to the top and
    /// from 2-5 goes to the group panel.
    /// </summary>
    public void SelectAll(int parts)
    {
        _all = parts;
        _buttons.SetActive(false);
        _saveButton.SetActive(true);
        _colorPicker.SetActive(true);
        _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text = "#A0A0A0";
        // Whole-body mode (1) has no group panel to hide; 2-5 map to panels 0-3.
        if (parts > 1)
        {
            _playerPartButtons[parts - 2].SetActive(false);
        }
        
        _part = parts;

    }

    /// <summary>
    /// Called every frame. For _all 1-5 it strips the '#' from the field and paints the chosen
    /// groups; for 0 it does nothing. Each case repeats the same parse, so a change to the field
    /// format must be made in all five.
    /// </summary>
    public void All()
    {
        switch (_all)
        {
            case 1:
                string colorAll = _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text;

                string colorStringAll = "";

                for (int i = 1; i < colorAll.Length; i++)
                {
                    colorStringAll += colorAll[i].ToString();
                }
                
                for (int i = 0; i < _headParts.Count; i++)
                {
                    _headParts[i].GetComponent<SpriteRenderer>().color = GetColorFromString(colorStringAll);
                }
                for (int i = 0; i < _arms.Count; i++)
                {
                    _arms[i].GetComponent<SpriteRenderer>().color = GetColorFromString(colorStringAll);
                }
                for (int i = 0; i < _bodyParts.Count; i++)
                {
                    _bodyParts[i].GetComponent<SpriteRenderer>().color = GetColorFromString(colorStringAll);
                }
                for (int i = 0; i < _legs.Count; i++)
                {
                    _legs[i].GetComponent<SpriteRenderer>().color = GetColorFromString(colorStringAll);
                }
                

                break;
            
            case 2:
                string color = _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text;

                string colorString = "";

                for (int i = 1; i < color.Length; i++)
                {
                    colorString += color[i].ToString();
                }
                
                for (int i = 0; i < _headParts.Count; i++)
                {
                    _headParts[i].GetComponent<SpriteRenderer>().color = GetColorFromString(colorString);
                }

                break;
            
            case 3:
                string color1 = _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text;

                string colorString1 = "";

                for (int i = 1; i < color1.Length; i++)
                {
                    colorString1 += color1[i].ToString();
                }

                for (int i = 0; i < _arms.Count; i++)
                {
                    _arms[i].GetComponent<SpriteRenderer>().color = GetColorFromString(colorString1);
                }
                
                break;
            
            case 4:
                string color2 = _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text;

                string colorString2 = "";

                for (int i = 1; i < color2.Length; i++)
                {
                    colorString2 += color2[i].ToString();
                }
                
                
                for (int i = 0; i < _bodyParts.Count; i++)
                {
                    _bodyParts[i].GetComponent<SpriteRenderer>().color = GetColorFromString(colorString2);
                }

                break;
            
                
            case 5:
                string color3 = _colorPicker.gameObject.transform.GetChild(3).GetComponent<InputField>().text;

                string colorString3 = "";

                for (int i = 1; i < color3.Length; i++)
                {
                    colorString3 += color3[i].ToString();
                }

                for (int i = 0; i < _legs.Count; i++)
                {
                    _legs[i].GetComponent<SpriteRenderer>().color = GetColorFromString(colorString3);
                }
                
                
                break;
        }
    }

    /// <summary>
    /// Stores what the renderers currently show rather than the field text, converting each tint
    /// back to hex, then saves the whole list to the slot. At level 1 only whole-body mode (_all 1)
    /// writes entries; other level-1 states save _colors unchanged.
    /// </summary>
    public void SaveLook()
    {
        if (_part == 1)
        {
            if (_all == 1)
            {
                for (int i = 0; i < _headParts.Count; i++)
                {
                    _colors[i] = GetStringFromColor(_headParts[i].GetComponent<SpriteRenderer>().color);
                }

                // Each loop maps a _colors index back into its group by subtracting the earlier
                // group counts: i = 7 gives _arms[7 - 6], which is _arms[1].
                for (int i = _headParts.Count; i < _arms.Count + _headParts.Count; i++)
                {
                    _colors[i] = GetStringFromColor(_arms[i - _headParts.Count].GetComponent<SpriteRenderer>().color);
                }

                for (int i = _headParts.Count + _arms.Count; i < _bodyParts.Count + _arms.Count + _headParts.Count; i++)
                {
                    _colors[i] = GetStringFromColor(_bodyParts[i - _headParts.Count - _arms.Count].GetComponent<SpriteRenderer>().color);
                }
                
                for (int i = _headParts.Count + _arms.Count + _bodyParts.Count; i < _legs.Count + _headParts.Count + _arms.Count + _bodyParts.Count; i++)
                {
                    _colors[i] = GetStringFromColor(_legs[i - _headParts.Count - _arms.Count - _bodyParts.Count].GetComponent<SpriteRenderer>().color);
                }
                
            }
            
        }
        else if (_part == 2)
        {
            if (_all == 2)
            {
                for (int i = 0; i < _headParts.Count; i++)
                {
                    _colors[i] = GetStringFromColor(_headParts[i].GetComponent<SpriteRenderer>().color);
                }
            }
            else
            {
                // Single-part edit: only the entry for the part being edited changes.
                _colors[_specificPart] = GetStringFromColor(_headParts[_specificPart].GetComponent<SpriteRenderer>().color);
            }
                
            
        }
        else if (_part == 3)
        {
            if (_all == 3)
            {
                for (int i = _headParts.Count; i < _arms.Count + _headParts.Count; i++)
                {
                    _colors[i] = GetStringFromColor(_arms[i - _headParts.Count].GetComponent<SpriteRenderer>().color);
                }
            }
            else
            {
                _colors[_specificPart + _headParts.Count] = GetStringFromColor(_arms[_specificPart].GetComponent<SpriteRenderer>().color);
            }
            
        }
        else if (_part == 4)
        {
            if (_all == 4)
            {
                for (int i = _headParts.Count + _arms.Count; i < _bodyParts.Count + _arms.Count + _headParts.Count; i++)
                {
                    _colors[i] = GetStringFromColor(_bodyParts[i - _headParts.Count - _arms.Count].GetComponent<SpriteRenderer>().color);
                }
            }
            else
            {
                _colors[_specificPart + _headParts.Count + _arms.Count] = GetStringFromColor(_bodyParts[_specificPart].GetComponent<SpriteRenderer>().color);
            }
        }
        else if (_part == 5)
        {
            if (_all == 5)
            {
                for (int i = _headParts.Count + _arms.Count + _bodyParts.Count; i < _legs.Count + _headParts.Count + _arms.Count + _bodyParts.Count; i++)
                {
                    _colors[i] = GetStringFromColor(_legs[i - _headParts.Count - _arms.Count - _bodyParts.Count].GetComponent<SpriteRenderer>().color);
                }
            }
            else
            {
                _colors[_specificPart + _headParts.Count + _arms.Count + _bodyParts.Count] = GetStringFromColor(_legs[_specificPart].GetComponent<SpriteRenderer>().color);
            }
        }
        
        SaveSystem.SavePlayerLook(this, _newGame);
    }

    /// <summary>
    /// Picks the slot, replaces _colors with the saved list when the file exists, and paints each
    /// entry onto its part by index range. With no file it fills white defaults instead.
    /// </summary>
    public void LoadLook()
    {
        _newGame = 4;
        if (_mainMenu == false)
        {
            _newGame = Load._newGame;
        }

        string path = Application.persistentDataPath + "/PlayerLook" + _newGame + "/playerLookData";

        bool isLoaded = false;
        if (File.Exists(path))
        {
            PlayerLookData data = SaveSystem.LoadPlayerLook(_newGame);
            _colors = data._colors;
            isLoaded = true;
        }

        if (isLoaded)
        {
            // A saved list shorter than 13 leaves the remaining parts at their current tint.
            // Entries past index 12 match no branch and are skipped.
            for (int i = 0; i < _colors.Count; i++)
            {
                if (i < _headParts.Count)
                {
                    _headParts[i].GetComponent<SpriteRenderer>().color = GetColorFromString(_colors[i]);
                }
                else if (i >= _headParts.Count && i < _arms.Count + _headParts.Count)
                {
                    _arms[i - _headParts.Count].GetComponent<SpriteRenderer>().color = GetColorFromString(_colors[i]);
                }
                else if (i >= _arms.Count + _headParts.Count && i < _bodyParts.Count + _arms.Count + _headParts.Count)
                {
                    _bodyParts[i - _headParts.Count - _arms.Count].GetComponent<SpriteRenderer>().color = GetColorFromString(_colors[i]);
                }
                else if (i >= _bodyParts.Count + _arms.Count + _headParts.Count && i < _legs.Count + _bodyParts.Count + _arms.Count + _headParts.Count)
                {
                    _legs[i - _headParts.Count - _arms.Count - _bodyParts.Count].GetComponent<SpriteRenderer>().color = GetColorFromString(_colors[i]);
                }
            }
        }
        else
        {
            // Inserting at indexes 0-12 puts thirteen "FFFFFF" defaults in front of any entries
            // already in the list, so indexes 0-12 are white whatever _colors held before.
            for (int i = 0; i < 13; i++)
            {
                _colors.Insert(i, "FFFFFF");
            }

            for (int i = 0; i < _colors.Count; i++)
            {
                if (i < _headParts.Count)
                {
                    _headParts[i].GetComponent<SpriteRenderer>().color = GetColorFromString(_colors[i]);
                }
                else if (i >= _headParts.Count && i < _arms.Count + _headParts.Count)
                {
                    _arms[i - _headParts.Count].GetComponent<SpriteRenderer>().color = GetColorFromString(_colors[i]);
                }
                else if (i >= _arms.Count + _headParts.Count && i < _bodyParts.Count + _arms.Count + _headParts.Count)
                {
                    _bodyParts[i - _headParts.Count - _arms.Count].GetComponent<SpriteRenderer>().color = GetColorFromString(_colors[i]);
                }
                else if (i >= _bodyParts.Count + _arms.Count + _headParts.Count && i < _legs.Count + _bodyParts.Count + _arms.Count + _headParts.Count)
                {
                    _legs[i - _headParts.Count - _arms.Count - _bodyParts.Count].GetComponent<SpriteRenderer>().color = GetColorFromString(_colors[i]);
                }
            }
        }
        
    }
}
