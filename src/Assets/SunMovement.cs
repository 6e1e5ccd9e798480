/*
 * Moves the sun around an ellipse each frame, with the angle _timeCounter growing by _speed
 * radians per second. Outside _mainScene the ellipse is centred on the player's x position, so the
 * sun keeps pace as the player walks; in _mainScene it is centred on the origin. _timeCounter is
 * the only value saved and loaded per slot.
 */
using UnityEngine;
using System.IO;
using UnityEngine.Tilemaps;
using UnityEngine.Experimental.Rendering.Universal;

public class SunMovement : MonoBehaviour
{
    public GameObject _sun;
    public GameObject _player;

    public float _speed;
    public float _width;
    public float _height;
    [HideInInspector]public float _publicSpeed;
    public bool _mainScene;

    [HideInInspector]public float _timeCounter;
    private int _newGame;

    private void Start()
    {
        _newGame = Load._newGame;
        if(File.Exists(Application.persistentDataPath + "/Sun" + _newGame + "/sundata") && !_mainScene)
        {
            LoadData();
        }
    }

    private void Update()
    {
        MoveSun();
    }

    void MoveSun()
    {
        //Sun Movement
        if(Input.GetKey(KeyCode.T))
        {
            // Holding T adds 0.1 radians per frame on top of normal time.
            _timeCounter += 0.1f;
        }
        // A full cycle takes 2π / _speed seconds, about 126 s at _speed 0.05.
        _timeCounter += Time.deltaTime * _speed;
        _publicSpeed = _speed;
        
        if(!_mainScene)
        {
            var x = Mathf.Cos(_timeCounter) * _width + _player.transform.position.x;
            var y = Mathf.Sin(_timeCounter) * _height;
            var z = 0;
            _sun.transform.position = new Vector3(x, y, z);
        }
        else
        {
            var x = Mathf.Cos(_timeCounter) * _width;
            var y = Mathf.Sin(_timeCounter) * _height;
            var z = 0;
            _sun.transform.position = new Vector3(x, y, z);
        }
    }

    public void SaveData()
    {
        SaveSystem.SaveSunData(this, _newGame);
    }

    public void LoadData()
    {
        // LoadData checks for the file itself, so a direct call never reads a null result.
        if(File.Exists(Application.persistentDataPath + "/Sun" + _newGame + "/sundata"))
        {
            SunData data = SaveSystem.LoadSunData(_newGame);
            _timeCounter = data._timeCounter;
        }
    }
}
