/*
 * When an object tagged Player enters the trigger, the three assigned objects are destroyed.
 */
using UnityEngine;

public class BurnWalls : MonoBehaviour
{
    public GameObject object1, object2, object3;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Destroy(object1);
            Destroy(object2);
            Destroy(object3);
        }
    }
}
