/*
 * Finds the object tagged Player on Awake, then copies its world position into _playerPos every
 * frame.
 */
using UnityEngine;

public class BlockPlacement : MonoBehaviour
{
    [HideInInspector] public Vector3 _playerPos;

    private GameObject _player;

    void Awake()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        _playerPos = _player.transform.position;
    }
}
