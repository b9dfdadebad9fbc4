using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the Game scene. Awake loads the save before any other script of the scene reads
/// Game.Current. While not paused it counts time played, spawns the scrolling prefabs and ends the
/// floor once enough enemies of this area are defeated.
/// </summary>
[DefaultExecutionOrder(-100)]
public class Controller : MonoBehaviour
{
    public bool isPaused;
    public bool isMoving;
    public bool enableSpawning;
    public float SpeedModifier = 1.0f;

    [Header("Spawning")]
    public GameObject[] Spawnables;
    public Transform SpawnPoint;
    public Transform SpawnParent;
    public float SpawnInterval = 3.0f;

    [Header("Area")]
    public int EnemiesPerFloor = 5;

    void Awake()
    {
        SaveLoad.Load();
        isMoving = true;
        enableSpawning = true;
        StartCoroutine("Spawn");
    }

    void Update()
    {
        if (isPaused)
            return;

        Game.Current.myHero.TimePlayed += Time.deltaTime;

        // oldValues[2] holds the kills at the start of the area.
        if (Game.Current.myHero.Kills - Game.Current.oldValues[2] >= EnemiesPerFloor)
        {
            Game.Current.myHero.DungeonFloor++;
            SaveLoad.Save();
            SceneManager.LoadScene(2);
        }
    }

    /// <summary>
    /// Every SpawnInterval seconds, one prefab picked at random while spawning is enabled, the
    /// scene moves and the game is not paused.
    /// </summary>
    IEnumerator Spawn()
    {
        while (true)
        {
            yield return new WaitForSeconds(SpawnInterval);

            if (enableSpawning && isMoving && !isPaused)
                Instantiate(Spawnables[Random.Range(0, Spawnables.Length)], SpawnPoint.position, SpawnPoint.rotation, SpawnParent);
        }
    }

    /// <summary>
    /// Called a second after the hero dies: the save keeps the death, and the Game scene restarts
    /// from it with the hero at full health.
    /// </summary>
    public void ReloadGame()
    {
        SaveLoad.Save();
        SceneManager.LoadScene(1);
    }
}
