using UnityEngine;

public class MoveObject : MonoBehaviour
{
    [SerializeField] private float speed = 50;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves left forever at speed units per second and never stops or despawns.
        transform.position += Vector3.left * speed * Time.deltaTime;
    }
}
