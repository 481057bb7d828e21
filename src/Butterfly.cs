using UnityEngine;

public class Butterfly : MonoBehaviour
{
    public float maxSpeed = 6;
    public float minSpeed = 1;

    public float minDistance = 3;
    public float maxDistance = 20;

    private Vector3 heading;
    private float distance = 10;
    private float speed = 4;

    public float minY;
    public float maxY = 20;

    void Start()
    {
        FindNewHeading();
    }

    void FindNewHeading()
    {
        distance = Random.Range(minDistance, maxDistance);
        speed = Random.Range(minSpeed, maxSpeed);
        // Target lies on a sphere of radius distance around the current position. Clamping its
        // height can make the real trip shorter.
        heading = transform.position + Random.onUnitSphere * distance;
        heading.y = Mathf.Clamp(heading.y, minY, maxY);
    }

    void Update()
    {
        // Within 0.3 units the butterfly counts as arrived and picks a new target.
        if (Vector3.Distance(transform.position, heading) > .3f)
        {
            transform.position = Vector3.MoveTowards(transform.position, heading, Time.deltaTime * speed);
            transform.LookAt(heading);
        }
        else
        {
            FindNewHeading();
        }
    }
    /// <summary>
    /// Each contact overwrites heading, so with several contacts the last one wins.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        // foreach collision (most will only have 1.  Corners will have up to 3)
        foreach (ContactPoint contact in collision.contacts)
        {
            // distance already travelled toward the current heading
            float newDistance = distance - Vector3.Distance(transform.position, heading);

            // the new heading lies that distance off the obstacle, along the contact normal
            heading = transform.position + newDistance * contact.normal;

        }
    }
}
