/*
 * Drives day and night lighting from the sun's position each frame by dimming or brightening a
 * global Light2D. When _stars is off, it also widens torch light radii at night and shrinks them
 * by day. When _stars is on, it instead fades the light up and shows three star tilemaps while the
 * sun is far enough left of the player. Step sizes come from SunMovement's _speed and the frame
 * time, and the light and torch values persist per slot through SaveSystem.LoadLight and
 * SaveLight.
 */
using UnityEngine;
using System.IO;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Tilemaps;

public class SunLight : MonoBehaviour
{
    public SunMovement sm;
    public PauseMenu psm;
    public PlayerMovement pm;
    public Stars s;
    public TorchAnim ta;

    public GameObject _sun;
    public GameObject _light;
    public GameObject _player;
    public float darkLightIntensity;
    public bool _mainMenu;
    public bool _stars;
    public float _startLightIntensity;
    public GameObject _itemRoot;
    public GameObject _playerTorch;
    public Tilemap _foreGround1;
    public Tilemap _foreGround2;
    public Tilemap _foreGround3;

    [HideInInspector]public float _torchLight;
    [HideInInspector]public float _sunLight;
    private Light2D _playersLight;
    private bool _paused;
    private bool _pc;
    private float _addLight;
    private int _newGame;

    private void Awake()
    {
        if(!_mainMenu)
        {
            // The torch light is fetched, and later used, only outside the main menu.
            _playersLight = _playerTorch.GetComponent<Light2D>();
        }
    }

    private void Start()
    {
        _newGame = Load._newGame;
        darkLightIntensity = 35;

        // _addLight is still 0 at this point, so _torchLight starts at 0, which UpdateTorchLights
        // raises to a radius of 2, unless LoadLight replaces it.
        _torchLight = _addLight;
        if (!_mainMenu)
        {
            _pc = pm._pc;
        }
        else
        {
            darkLightIntensity = 50f;
        }
        
        _addLight = 0.1f;
        _paused = false;
        _foreGround1.gameObject.SetActive(false);
        _foreGround2.gameObject.SetActive(false);
        _foreGround3.gameObject.SetActive(false);
        // Torch growth per 60 fps frame is 0.8 × _speed on PC and 2 × _speed otherwise, while the
        // main menu keeps 0.1. With _speed 0.05 that gives 0.04 or 0.1.
        if (_pc) 
        {
            _addLight = sm._speed * 0.8f;
        }
        else if(!_mainMenu && !_pc)
        {
            _addLight = sm._speed * 2f;
        }
        _light.GetComponent<Light2D>().intensity = _startLightIntensity;

        // The file name matches SaveSystem.LoadLight, and each _stars mode has its own file.
        if(File.Exists(Application.persistentDataPath + "/Light" + _newGame + "/lightData"+_stars.ToString()) && !_mainMenu)
        {
            LoadLight();
        }
        
    }

    private void Update()
    {
        Lighting();
    }

    void Lighting()
    {
        if(!_mainMenu)
        {
            _paused = psm._isPaused;
        }
        
            
        
        Vector3 SunPos = _sun.transform.position;
        
        Light2D l = _light.GetComponent<Light2D>();
        // Read every frame so that SaveLight stores the current intensity.
        _sunLight = l.intensity;
        float frames = Time.deltaTime * 60; // the steps below are per frame at FPS's 60 frames a second
        if(_stars == false)
        {
            UpdateTorchLights(_torchLight);
            // Lighting only changes while the sun is within 0.6 × _height of the centre line; with
            // _height 10 that means -6 < y ≤ 6.
            if(!_stars && SunPos.y <= sm._height/2+(sm._height/10) && SunPos.y > (sm._height/-2-(sm._height/10)))
            {
                // When the sun is at or left of the player, the light dims toward 0.2 and torches
                // grow toward 20. Otherwise the light brightens toward 1 and torches shrink toward
                // 2.
                if(SunPos.x - _player.transform.position.x <= 0 && !_paused)
                {
                    if(l.intensity > 0.2)
                    {
                        // With _speed 0.05, darkLightIntensity 35 and frames 1, the drop is about
                        // 0.0014 per frame. The limit checks come before each step, so a value can
                        // pass 0.2 or 20 by one step.
                        l.intensity -= sm._speed/darkLightIntensity * frames;
                    }
                    if(!_mainMenu && _torchLight < 20f)
                    {
                        _torchLight += _addLight * frames;
                    }
                }
                else if (l.intensity < 1 && !_paused)
                {
                    l.intensity += sm._speed/darkLightIntensity * frames;
                    if(!_mainMenu && _torchLight > 2.0f)
                    {
                        _torchLight -= _addLight * frames;
                    }
                }
                // Above 0.4 × _height (4 for _height 10), the light snaps back to its start value
                // and torches reset to 2 on every frame.
                if(SunPos.y > (sm._height/2)-(sm._height/10))
                {
                    l.intensity = _startLightIntensity;
                    if(!_mainMenu)
                    {
                        _torchLight = 2;
                    }    
                }
            }
        }
        else
        {
            if(_stars && SunPos.y <= sm._height/2+(sm._height/10) && SunPos.y > (sm._height/-2-(sm._height/10)))
            {
                // Stars appear once the sun is at least a tenth of _width left of the player; with
                // _width 50 that is 5 units.
                if (SunPos.x - _player.transform.position.x <= (sm._width/-10) && !_paused)
                {
                    _foreGround1.gameObject.SetActive(true);
                    _foreGround2.gameObject.SetActive(true);
                    _foreGround3.gameObject.SetActive(true);
                    if (l.intensity < 1.5f)
                    {
                        l.intensity += (sm._speed*1.5f)/darkLightIntensity * frames;
                    }
                }
                else if(SunPos.x - _player.transform.position.x >= 0 && !_paused)
                {
                    // The light fades at 1.5 × _speed. Once it falls below the start value, the
                    // stars hide and the intensity is clamped to the start value.
                    l.intensity -= (sm._speed*1.5f)/darkLightIntensity * frames;
                    if (l.intensity < _startLightIntensity)
                    {
                        _foreGround1.gameObject.SetActive(false);
                        _foreGround2.gameObject.SetActive(false);
                        _foreGround3.gameObject.SetActive(false);
                        l.intensity = _startLightIntensity;
                    }
                    else
                    {
                        // On the main menu, stars also hide while the sun is above y 0.
                        if(_mainMenu && SunPos.y > 0)
                        {
                            _foreGround1.gameObject.SetActive(false);
                            _foreGround2.gameObject.SetActive(false);
                            _foreGround3.gameObject.SetActive(false);
                        }
                    }
                }
            }
            
        }
    }

    void UpdateTorchLights(float torchLight)
    {
        if (!_mainMenu)
        {
            // The parameter is a copy, so the floor of 2 affects the radius set here but not
            // _torchLight.
            if(torchLight < 2)
            {
                torchLight = 2;
            }
            // Only direct children of _itemRoot are checked. Each one tagged TorchLight has the
            // first Light2D on it or below it resized.
            foreach(Transform child in _itemRoot.transform)
            {
                if(child.tag == "TorchLight")
                {
                    child.GetComponentInChildren<Light2D>().pointLightOuterRadius = torchLight;
                }
            }
            _playersLight.pointLightOuterRadius = torchLight;
        }
    }

    

    void LoadLight()
    {
        // Called from Start only after the file is found; the loaded _sunLight overrides the start
        // intensity set in Start.
        SunData data = SaveSystem.LoadLight(_newGame, _stars);

        _torchLight = data._torchLight;
        _light.GetComponent<Light2D>().intensity = data._sunLight;
    }

    public void SaveLight()
    {
        SaveSystem.SaveLight(this, _newGame, _stars);
    }
}
