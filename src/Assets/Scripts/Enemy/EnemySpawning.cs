/*
 * Every five seconds, while the sun object sits below y = -30, spawns one enemy on the terrain
 * surface near the player; otherwise destroys every enemy under _enemyRoot.
 */
using System;
using System.Collections;
using UnityEngine;

public class EnemySpawning : MonoBehaviour
{
    public Generation g;
    public GameObject _enemy;
    public GameObject _sun;
    public GameObject _enemyRoot;
    private GameObject _player;

    void Awake()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
    }

    void Start()
    {
        StartCoroutine(Spawning());
    }

    private IEnumerator Spawning()
    {
        yield return new WaitForSeconds(5);

        if (_sun.transform.position.y < -30)
        {
            int playerX = Convert.ToInt32(_player.transform.position.x);
            // The integer Random.Range excludes its upper bound, so x runs from playerX-30 to
            // playerX+29.
            int spawnX = UnityEngine.Random.Range(playerX - 30, playerX + 30);

            // Terrain tiles fill the rows below the map height, so this is the first empty row
            // above the surface.
            int spawnY = g.GetMapHeight(spawnX);

            Vector3Int spawnPos = new Vector3Int(spawnX, spawnY, 0);

            Instantiate(_enemy, spawnPos, transform.rotation, _enemyRoot.transform);
        }
        else
        {
            foreach (Transform child in _enemyRoot.transform)
            {
                Destroy(child.gameObject);
            }
        }

        StartCoroutine(Spawning());
    }
}
