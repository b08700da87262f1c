/*
 * Every 5 to 29 seconds, a 50 percent check spawns the fish at a random point from spawnPointList.
 * SpawnFishes then reschedules itself with Invoke; its first run is at start.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SpawnFish : MonoBehaviour
{
    [SerializeField]
    private List<RectTransform> spawnPointList = new List<RectTransform>();
    [SerializeField]
    private GameObject fish;
    private int waitSpawn;

    void Start()
    {
        waitSpawn = UnityEngine.Random.Range(5, 30);
        SpawnFishes();
    }

    public void SpawnFishes()
    {
        if (OkToSpawn())
        {
            var spawnDirection = UnityEngine.Random.Range(0, spawnPointList.Count);
            var spawnPoint = spawnPointList[spawnDirection];

            var spawnObject = Instantiate(fish.gameObject, spawnPoint);
            // The copy is created under the spawn point to take its placement, then moved under
            // this object while keeping its world position.
            spawnObject.transform.SetParent(this.transform);
        }

        waitSpawn = UnityEngine.Random.Range(5, 30);

        Invoke("SpawnFishes", waitSpawn);
    }
    public bool OkToSpawn()
    {
        if (UnityEngine.Random.Range(0, 10) <= 4) return true;
        return false;
    }
}
