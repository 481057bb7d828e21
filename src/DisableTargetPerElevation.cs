using UnityEngine;

/// <summary>
/// Activates target while this object's world height passes the chosen comparison against
/// compareValue, and deactivates it otherwise. SetActive is called only when the result changes.
/// </summary>
public class DisableTargetPerElevation : MonoBehaviour {
	
	public string Comment;
	public enum CompareType { Greater, Less, Equal, NotEqual }
	public enum CompareField { Elevation };
	public CompareType compareType = CompareType.Less;
	public CompareField compareField;
	public float compareValue;
	public GameObject target;
	/// <summary>
	/// Starts true, so a first frame that fails the test deactivates target, while a first frame
	/// that passes makes no SetActive call.
	/// </summary>
	private bool TargetEnabled = true;

	void TriggerEnabled() {
		if(target){
			target.SetActive(true);
		}
	}

	void TriggerDisabled() {
		if(target){
			target.SetActive(false);
		}
	}
		
	void Update () {
		switch(compareField){
			case CompareField.Elevation:
				bool localCompareResult = false;
				switch(compareType){
					case CompareType.Greater:
						if(gameObject.transform.position.y > compareValue){
							localCompareResult = true;
						}
					break;
					case CompareType.Less:
						// Example with Less and compareValue 10: a height of 9.5 keeps target
						// active, and a height of 10 turns it off.
						if(gameObject.transform.position.y < compareValue){
							localCompareResult = true;
						}
					break;
					case CompareType.Equal:
						if(gameObject.transform.position.y == compareValue){
							localCompareResult = true;
						}
					break;
					case CompareType.NotEqual:
						if(gameObject.transform.position.y != compareValue){
							localCompareResult = true;
						}
					break;
				}
				
				if(localCompareResult){
					ConditionTriggered();
				} else {
					ConditionNotTriggered();
				}				
				break;
			// Any other field leaves target untouched.
			default:
			break;	
		}
	}
	
	private void ConditionTriggered() {
		if(!TargetEnabled){
			TargetEnabled = true;
			TriggerEnabled();
		}
	}
	private void ConditionNotTriggered() {
		if(TargetEnabled){
			TargetEnabled = false;
			TriggerDisabled();
		}
	}
}
