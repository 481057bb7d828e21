/*
 * Turns this trigger into water whose surface height is the parent's y position. A rigidbody that
 * crosses the trigger fast enough vertically gets a splash sound and a short-lived particle
 * prefab. An object that is not tagged Ground and carries a Floats component takes WaterDrag while
 * inside and gets its saved air drag back on exit. Each physics step inside the trigger, that
 * object is also pushed upward.
 */
using UnityEngine;

public class Bouyancy : MonoBehaviour
{
    public float SuctionEffect;
    public Transform Water;

    public float WaterDrag=0.5f;
    public float BouyancyAdjust =1f;


    void OnTriggerEnter(Collider other){
        // Only a collider with its own rigidbody splashes and floats.
        if (!other.gameObject.rigidbody) return;
		// Splash only when the vertical speed exceeds 2, but the volume below uses the full speed.
		if(Mathf.Abs(other.gameObject.rigidbody.velocity.y)>2f){
			Debug.Log(other.gameObject.rigidbody.velocity.magnitude.ToString());
			// Speed 13 gives volume 1, and the clamp caps it at 10, which is reached from speed
			// 130.
			float Vol = other.gameObject.rigidbody.velocity.magnitude/13f;
			Vol = Mathf.Clamp(Vol,0f,10f);
			AudioController.Play("SplashDown",other.gameObject.transform.position,null,Vol);
			string splashName = string.Empty;
			// Vertical speed above 3.5 picks "LittleSplash". Speeds between 2 and 3.5 pick
			// "BigSplash".
			if(Mathf.Abs(other.gameObject.rigidbody.velocity.y)>3.5f){
				splashName = "LittleSplash";
			}
			else{
				splashName = "BigSplash";
			}
			GameObject MyInstantiatedPrefab =Instantiate(Resources.Load(splashName), other.gameObject.transform.position, Quaternion.LookRotation(Vector3.up)) as GameObject;
			MyInstantiatedPrefab.gameObject.GetComponent<ParticleSystem>().startSpeed = 
				other.gameObject.rigidbody.velocity.magnitude/2;
			// The splash object removes itself after 3 seconds.
			Destroy(MyInstantiatedPrefab,3f);
			Debug.Log(other.gameObject.rigidbody.velocity.magnitude.ToString()+":"+Vol.ToString());
		}

        if (other.gameObject.tag != "Ground")
        {
            Floats floats = other.gameObject.GetComponent<Floats>();
            if (floats && other.gameObject.rigidbody)
            {
                // The current drag must be stored before the next lines overwrite it, because
                // OnTriggerExit restores drag from airDrag.
                floats.airDrag = other.gameObject.rigidbody.drag;
                floats.Underwater = true;
                floats.WaterElevation = this.gameObject.transform.parent.transform.position.y;
                other.gameObject.rigidbody.drag = this.WaterDrag;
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

                float surface = transform.parent.transform.position.y;
                float difference = surface - other.transform.position.y;

                // The offset makes the force start half a unit above the surface and reach full
                // strength half a unit below it. For example, a centre 0.2 below the surface gives
                // 0.7, a centre at the surface gives 0.5, and a centre 0.5 or more above gives 0,
                // so no lift.
                difference = Mathf.Clamp(difference+0.5f,0,1);
                Debug.Log(difference.ToString()+":"+floats.Density.ToString()+":"+BouyancyAdjust +":"+ ((floats.Density * difference) *BouyancyAdjust));
                other.gameObject.rigidbody.AddForce(Vector3.up * floats.Density * difference * BouyancyAdjust);
            }
        }


    }

    void OnTriggerExit(Collider other)
    {
        if (!other.gameObject.rigidbody) return;
        // The force is opposite to the vertical velocity, so a body rising out of the water is
        // pulled down and a falling one is pushed up.
        other.gameObject.rigidbody.AddForce(Vector3.down * other.gameObject.rigidbody.velocity.y * SuctionEffect);

		if(Mathf.Abs(other.gameObject.rigidbody.velocity.y)>2f){
			float Vol = other.gameObject.rigidbody.velocity.magnitude/13f;
			Vol = Mathf.Clamp(Vol,0f,10f);
			Debug.Log(other.gameObject.rigidbody.velocity.magnitude.ToString()+":"+Vol.ToString());
			AudioController.Play("SplashUp",other.gameObject.transform.position,null,Vol);
			GameObject MyInstantiatedPrefab =Instantiate(Resources.Load("LittleSplash"), other.gameObject.transform.position, Quaternion.LookRotation(Vector3.up)) as GameObject;
			MyInstantiatedPrefab.gameObject.GetComponent<ParticleSystem>().startSpeed = 
				other.gameObject.rigidbody.velocity.magnitude;
			Destroy(MyInstantiatedPrefab,3f);
		}

        if (other.gameObject.tag != "Ground")
        {
            Floats floats = other.gameObject.GetComponent<Floats>();
            if (floats && other.gameObject.rigidbody)
            {
                // Puts back the drag saved on entry and clears the surface height.
                other.gameObject.rigidbody.drag = floats.airDrag;
                floats.Underwater = false;
                floats.WaterElevation = 0;
            }
        }
    }
}
