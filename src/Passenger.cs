/*
 * Moves a passenger model in Update, in one of two modes. After Walk it turns toward the target
 * each frame, casts a forward ray and steps ahead until a "CarCollider" is within 1 unit, then
 * raises OnWalkCompleteEvent. After Drop it walks straight forward.
 */
using UnityEngine;

public class Passenger : MonoBehaviour {
	public event System.Action<GameObject> OnWalkCompleteEvent;
	private bool isWalking;
	private bool isDropped;
	private GameObject target;
	// Use this for initialization
	void Start () {
	
	}
	
	public void Walk(GameObject target_)
	{
		isWalking=true;
		animation.Play("Walk");
		target = target_;
	}
	
	public void Drop()
	{
		animation.Play("Walk");
		isDropped = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(isDropped){
			if(!animation.isPlaying)
				animation.Play("Walk");
			transform.Translate(0,0,0.04f);
		}
		if(isWalking){
			// The ray starts 2.5 units above the pivot and reaches 20 units forward.
			Vector3 originPoint = new Vector3(transform.position.x,transform.position.y+2.5f,transform.position.z);
			if(target!=null)
			transform.LookAt(target.transform);
			RaycastHit[] hits = Physics.RaycastAll(originPoint,transform.TransformDirection(Vector3.forward),20);
			Debug.DrawRay(originPoint,transform.TransformDirection(Vector3.forward)*20);
			for(int i=0;i<hits.Length;i++){
				RaycastHit hit = hits[i];
				if(hit.collider.tag == "CarCollider"){
			
					// Until the car is within 1 unit it steps 0.1 per frame. After that the event
					// fires once and walking stops.
					if(hit.distance>1f){
						if(!animation.isPlaying)
							animation.Play("Walk");
						transform.Translate(0,0,0.1f);
					}
					else{
						if(OnWalkCompleteEvent!=null)
							OnWalkCompleteEvent(this.gameObject);
						isWalking = false;
				}
					break;
			}
		}
	}
}
}
