/*
 * Start runs as a coroutine that creates amountToPool copies of snowCar at this object's position
 * with z set to 0, one every instantiateSeconds. Each copy is parented here and keeps its world
 * position.
 */
using System.Collections;
using UnityEngine;

public class SnowCarMovement : MonoBehaviour
{
    public GameObject snowCar;
    public float instantiateSeconds;
    private Vector2 initialPosition;
    public int amountToPool;

    private IEnumerator Start()
    {
        initialPosition = new Vector3(transform.position.x, transform.position.y, 0);
        for (int i = 0; i < amountToPool; i++)
        {
            GameObject car = Instantiate(snowCar, initialPosition, Quaternion.identity);
            car.transform.SetParent(transform, true);
            yield return new WaitForSeconds(instantiateSeconds);
        }
    }
}
