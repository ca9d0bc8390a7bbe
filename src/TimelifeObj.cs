/*
 * Counts Timelife down by Time.deltaTime each frame and destroys its own GameObject once it
 * reaches zero.
 */
using UnityEngine;

public class TimelifeObj : MonoBehaviour
{
    public float Timelife;

    void Start()
    {
        
    }

    void Update()
    {
        Timelife -= Time.deltaTime;
        if (Timelife <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
