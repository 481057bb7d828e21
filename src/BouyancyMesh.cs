/*
 * Simulates water with a trigger whose surface sits at its own y plus WaterOffset. Entry only
 * counts when a rigidbody falls in, and exit only when one rises out. Those crossings go through
 * WaterEnter and WaterExit, which play splashes and swap drag. Crossings in the other direction
 * only set the Floats Upforce value: 0 on entry, and Density × BouyancyAdjust on exit. While an
 * object is inside, OnTriggerStay applies the same clamped upward force whatever the crossing
 * direction was.
 */
using UnityEngine;

public class BouyancyMesh : MonoBehaviour
{
    public float SuctionEffect;
    public float WaterOffset = -1;

    public float WaterDrag=0.5f;
    public float BouyancyAdjust =1f;

    void OnTriggerEnter(Collider other)
    {
        // A vertical velocity of zero or upward takes the else branch. This check also guarantees
        // WaterEnter a rigidbody, which it reads without testing.
        if (other.rigidbody && other.rigidbody.velocity.y < 0)
        {
            WaterEnter(other);
        }
        else
        {
            Floats floats = other.gameObject.GetComponent<Floats>();
            if (floats)
            {
                floats.Upforce = 0;
            }
        }

    }



    void OnTriggerExit(Collider other)
    {
        // Mirrors OnTriggerEnter. Only a rising body runs WaterExit, so drag is restored only on
        // an upward exit.
        if (other.rigidbody && other.rigidbody.velocity.y > 0)
        {
            WaterExit(other);
        }
        else
        {
            Floats floats = other.gameObject.GetComponent<Floats>();
            if (floats)
            {
                // A body that leaves while falling or still keeps the water drag set on entry.
                floats.Upforce = floats.Density * BouyancyAdjust;
            }
        }
    }


    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag != "Ground")
        {
            Floats floats = other.gameObject.GetComponent<Floats>();
            if (floats && other.gameObject.rigidbody)
            {

                // With the default offset of -1 and the trigger at y 5, the surface is 4. A body
                // centred at 4 gets half force, because 0 + 0.5 = 0.5.
                float surface = transform.position.y + WaterOffset;
                float difference = surface - other.transform.position.y;

                difference = Mathf.Clamp(difference + 0.5f, 0, 1);
                other.gameObject.rigidbody.AddForce(Vector3.up * floats.Density * difference * BouyancyAdjust);
            }
        }
    }

    void WaterEnter(Collider other)
    {
        if (other.gameObject.tag != "Ground")
        {
            // Splashes need vertical speed over 2. Above 3.5 the smaller prefab is used.
            if (Mathf.Abs(other.gameObject.rigidbody.velocity.y) > 2f)
            {
                Debug.Log(other.gameObject.rigidbody.velocity.magnitude.ToString());
                float Vol = other.gameObject.rigidbody.velocity.magnitude / 13f;
                Vol = Mathf.Clamp(Vol, 0f, 10f);
                AudioController.Play("SplashDown", other.gameObject.transform.position, null, Vol);
                string splashName = string.Empty;
                if (Mathf.Abs(other.gameObject.rigidbody.velocity.y) > 3.5f)
                {
                    splashName = "LittleSplash";
                }
                else
                {
                    splashName = "BigSplash";
                }
                GameObject MyInstantiatedPrefab = Instantiate(Resources.Load(splashName), other.gameObject.transform.position, Quaternion.LookRotation(Vector3.up)) as GameObject;
                MyInstantiatedPrefab.gameObject.GetComponent<ParticleSystem>().startSpeed =
                    other.gameObject.rigidbody.velocity.magnitude / 2;
                Destroy(MyInstantiatedPrefab, 3f);
            }
            Floats floats = other.gameObject.GetComponent<Floats>();
            if (floats && other.gameObject.rigidbody)
            {
                floats.airDrag = other.gameObject.rigidbody.drag;
                floats.Underwater = true;
                // Stores the same surface height that OnTriggerStay computes, so both agree.
                floats.WaterElevation = transform.position.y + WaterOffset;
                other.gameObject.rigidbody.drag = this.WaterDrag;
            }
        }
        
    }

    void WaterExit(Collider other)
    {
        if (other.gameObject.tag != "Ground")
        {
            // The suction force is opposite to vertical velocity. Unlike the splash, it is skipped
            // for objects tagged Ground.
            other.gameObject.rigidbody.AddForce(Vector3.down * other.gameObject.rigidbody.velocity.y * SuctionEffect);
            if (Mathf.Abs(other.gameObject.rigidbody.velocity.y) > 2f)
            {
                float Vol = other.gameObject.rigidbody.velocity.magnitude / 13f;
                Vol = Mathf.Clamp(Vol, 0f, 10f);
                AudioController.Play("SplashUp", other.gameObject.transform.position, null, Vol);
                GameObject MyInstantiatedPrefab = Instantiate(Resources.Load("LittleSplash"), other.gameObject.transform.position, Quaternion.LookRotation(Vector3.up)) as GameObject;
                MyInstantiatedPrefab.gameObject.GetComponent<ParticleSystem>().startSpeed =
                    other.gameObject.rigidbody.velocity.magnitude;
                Destroy(MyInstantiatedPrefab, 3f);
            }

            Floats floats = other.gameObject.GetComponent<Floats>();
            if (floats && other.gameObject.rigidbody)
            {
                // Restores the drag saved in WaterEnter.
                other.gameObject.rigidbody.drag = floats.airDrag;
                floats.Underwater = false;
                floats.WaterElevation = 0;
            }
        }

    }
}
