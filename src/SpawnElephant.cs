/*
 * Every 15 to 29 seconds (the integer Range excludes 30), a 50 percent check (0 to 4 out of 0 to
 * 9) instantiates the elephant under parent, places it at the parent's position and activates it.
 * Spawn then reschedules itself with Invoke; its first run is at start.
 */
using UnityEngine;

public class SpawnElephant : MonoBehaviour
{
    public GameObject elephant;
    private int waitSpawn;
    public RectTransform parent;

    void Start()
    {
        waitSpawn = Random.Range(15, 30);
        Spawn();
    }
    public void Spawn()
    {
        if (OkToSpawn())
        {
            var spawnObject = Instantiate(elephant, parent);
            spawnObject.GetComponent<RectTransform>().position = parent.position;
            spawnObject.SetActive(true);
        }

        waitSpawn = Random.Range(15, 30);

        Invoke("Spawn", waitSpawn);
    }
    public bool OkToSpawn()
    {
        if (Random.Range(0, 10) <= 4) return true;
        return false;
    }
}
