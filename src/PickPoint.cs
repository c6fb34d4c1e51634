/*
 * Runs one mission's chain of objectives. Start puts this object's child points and four service
 * groups into points, shows only the points whose tagging matches the first mission value, and
 * aims the Arrow at them. NextPoint is called with the point just reached and its tagging code (1
 * pick, 2 drop, 3 fuel, 4 repair, 5 mall, 6 hospital). It pays cash, stages the car, camera and
 * passengers, advances pointIndex and shows the next matching unchecked point. The mission
 * dialog's completion event resumes play, and the last objective runs MissionCompleteCoroutine.
 * The animations array carries the picked passengers through to the drop.
 */
using UnityEngine;
using System.Collections;

public class PickPoint : MonoBehaviour {
	public Transform[] points;
	public Objectives objectiveScript;
	public Transform petrolPumps;
	public Transform repairShops;
	public Transform shoppingMalls;
	public Transform hospitals;
	private GameObject blackBg;
	public GameObject bodyGlow;
	/// <summary>
	/// Animation components gathered under the pick point, kept so a later drop branch moves and
	/// releases the same passengers.
	/// </summary>
	private Animation[] animations;
	/// <summary>
	/// Index into the mission values of the current objective. Once it equals the array length, no
	/// point is shown any more.
	/// </summary>
	private int pointIndex;
	private CarDriving car;
	private GameObject Controllers;
	/// <summary>
	/// Set to 1 when a pick point has been shown for the current objective, so further pick points
	/// are hidden. It is reset to 0 once a pick is made.
	/// </summary>
	private int pickPointCount;
	private int dropPointCount;
	private GameObject Arrow;
	private ObjectiveDialog objectivesDialog;
	private string nextObjectiveText;
	private string currentObjectiveText;
	private MissionStatDialog missionDialog;
	private Transform previousPoint;

	// Use this for initialization
	void Start () {
		blackBg = GameObject.Find ("Black");
		missionDialog = GameObject.Find("MissionStatDialog").GetComponent<MissionStatDialog>();
		missionDialog.OnCompleteEvent += OnLevelCompleteEventListener;
		missionDialog.SetActive(false);
		// With time 0 the black overlay becomes transparent at once.
		iTween.FadeTo(blackBg,iTween.Hash("time", 0, "alpha",0));
		petrolPumps = GameObject.Find("PetrolPumps").transform;
		repairShops = GameObject.Find("RepairShops").transform;
		shoppingMalls = GameObject.Find("ShoppingMalls").transform;
		hospitals = GameObject.Find("Hospitals").transform;
		Controllers = GameObject.Find("Controller");
		objectiveScript = (Objectives)transform.parent.GetComponent(typeof(Objectives));
		car = objectiveScript.GetCar();
		// Holds the child points plus the four group transforms. With 3 children the length is 7,
		// and indices 3 to 6 are the petrol, repair, mall and hospital groups.
		points = new Transform[transform.childCount+4];
		Arrow = GameObject.Find("Arrow");
		for(int i=0;i<transform.childCount;i++){
			points[i] = transform.GetChild(i);
		}
		points[transform.childCount] = petrolPumps;
		points[transform.childCount+1] = repairShops;
		points[transform.childCount+2] = shoppingMalls;
		points[transform.childCount+3] = hospitals;
		for(int i=0;i<points.Length;i++){
			BasePoint script = (BasePoint)points[i].GetComponent(typeof(BasePoint));
			script.isChecked = false;
			// Only points whose tagging equals the first mission value stay active. All others are
			// hidden.
			if(script.tagging==objectiveScript.GetMissionValues()[0]){
				// pickPointCount starts at 0, so the first matching pick point is shown. The line
				// after it then sets the count to 1, which hides every later pick point.
				if(((script.GetTagging()==1)&&(pickPointCount==1)) || ((script.GetTagging()==2)&&(dropPointCount==1))){
					points[i].gameObject.SetActive(false);
				}else{
					points[i].gameObject.SetActive(true);
					Arrow.GetComponent<Arrow>().target = points[i];
					// For service groups (tagging above 2) the arrow points at the group's first
					// child rather than at the group itself.
					if(script.tagging>2 && points[i].childCount>0){
						Arrow.GetComponent<Arrow>().target = points[i].GetChild(0);
						
					}
				}
				if(script.GetTagging()==1)
					pickPointCount=1;
			}else{
				points[i].gameObject.SetActive(false);
			}
		}
		
	}
	
	public void NextPoint(Transform previousPoint_,int tagging){
		previousPoint = previousPoint_;
		// If objectives remain, the next-objective dialog opens. On the last one, the mission is
		// flagged complete and the wrap-up runs after 4 seconds. Example: with 3 mission values,
		// pointIndex 0 or 1 leads to the dialog, and 2 leads to completion with pointIndex
		// becoming 3.
		if(pointIndex < objectiveScript.GetMissionValues().Length-1){
			missionDialog.ShowNextObjective(currentObjectiveText,nextObjectiveText);
			Controllers.SetActive(false);
				pointIndex++;
		}else{
			pointIndex++;
			GameConstants.isMissionCompleted = true;
			missionDialog.ShowObjectiveComplete();
			Controllers.SetActive(false);
			StartCoroutine(MissionCompleteCoroutine(4f,previousPoint_.gameObject));
		}
		// Marking the point as checked keeps the selection loop below from picking it again.
		previousPoint_.GetComponent<BasePoint>().isChecked=true;
		if(tagging==1){
			currentObjectiveText = "Good Job. Passenger Picked.";
			pickPointCount=0;
			((Game)car.gameObject.GetComponent(typeof(Game))).SetCash(90);
			car.PauseCar();
			Camera.main.GetComponent<SmoothFollowCSharp>().rotationOffset = -105f;
			// The passengers are unparented so they stop following the pick point. Each walks to
			// the car, and its walk-complete event reparents them all.
			animations = previousPoint_.GetComponentsInChildren<Animation>();
			for(int i=0;i<animations.Length;i++){
			animations[i].transform.parent = null;
				((Passenger)animations[i].gameObject.GetComponent(typeof(Passenger))).Walk(car.gameObject);
				((Passenger)animations[i].gameObject.GetComponent(typeof(Passenger))).OnWalkCompleteEvent+=OnWalkCompleteEventListener;
			}
			
			
		}else if(tagging ==2){
			currentObjectiveText = "Well Done. Passenger Dropped at destination.";
			((Game)car.gameObject.GetComponent(typeof(Game))).SetCash(90);
			dropPointCount=0;
			car.PauseCar();
			Camera.main.GetComponent<SmoothFollowCSharp>().height = 10f;
			Camera.main.GetComponent<SmoothFollowCSharp>().rotationOffset = -100f;
			Camera.main.GetComponent<SmoothFollowCSharp>().distance = 18;
			Camera.main.GetComponent<SmoothFollowCSharp>().rotationDamping = 18;
			Camera.main.GetComponent<SmoothFollowCSharp>().heightDamping = 18;
			// Reuses the passengers stored at pick time. Each is placed at the car, turned to the
			// drop point's rotation and moved 10 units forward, then plays the drop and is
			// destroyed after 5 seconds. The camera and car come back 3 seconds later.
			for(int i=0;i<animations.Length;i++){
			
				animations[i].transform.parent = car.transform;
				animations[i].transform.position = car.transform.position;
				animations[i].transform.rotation = previousPoint_.rotation;
				animations[i].gameObject.SetActive(true);
				animations[i].Play("Drop");
				animations[i].transform.Translate(0,0,10f);
				( (Passenger)animations[i].gameObject.GetComponent(typeof(Passenger))).Drop();
				Destroy(animations[i].gameObject,5f);
				StartCoroutine(EndDropPassengerCoroutine(3f));
				
			}
		}else if (tagging ==3){
			currentObjectiveText = " Fuel Re-Filled";
			((Game)car.gameObject.GetComponent(typeof(Game))).SetCash(60);
			car.PauseCar();
			Camera.main.GetComponent<SmoothFollowCSharp>().rotationOffset = -155f;
			int c = previousPoint_.childCount;

			// Collects the children named "pumpPoint". When the fade to black ends, iTween calls
			// AdjustCarPositionOnPetrolPump on this object with one of them chosen at random.
			// Random.Range with int bounds excludes Count, so the index is always valid.
			ArrayList pumpPoints = new ArrayList();
			for(int i=0;i<c;i++){
				if(previousPoint_.GetChild(i).name == "pumpPoint"){
					pumpPoints.Add(previousPoint_.GetChild(i).gameObject);
				}
			}
			// Turns on every sibling in the group and then hides the group object itself.
			Transform parent = previousPoint_.parent;
			
			c = parent.childCount;
			for(int i=0;i<c;i++){
				parent.GetChild(i).gameObject.SetActive(true);
			}	
			parent.gameObject.SetActive(false);

			iTween.FadeTo(blackBg,iTween.Hash("time", 0.5f, "alpha",1,"oncomplete","AdjustCarPositionOnPetrolPump","oncompleteparams",pumpPoints[UnityEngine.Random.Range(0,pumpPoints.Count)],"oncompletetarget",this.gameObject));
		}else if(tagging==4){
			currentObjectiveText= "Taxi Repaired";
			((Game)car.gameObject.GetComponent(typeof(Game))).SetCash(200);
			Controllers.SetActive(false);
			Camera.main.GetComponent<SmoothFollowCSharp>().rotationDamping = 38;
			Camera.main.GetComponent<SmoothFollowCSharp>().heightDamping = 38;
			Camera.main.GetComponent<SmoothFollowCSharp>().height =16f;
			Camera.main.GetComponent<SmoothFollowCSharp>().rotationOffset = -200;
			Camera.main.GetComponent<SmoothFollowCSharp>().distance = 25;
			// Snaps the car onto the service point, keeping its height, and drives it straight at
			// 0.6 throttle. After 1.5 seconds it is stopped, and 2 seconds after that it resumes
			// and the controls return.
			car.transform.position = new Vector3(previousPoint_.position.x,car.transform.position.y,previousPoint_.position.z);
			car.transform.rotation = previousPoint_.rotation;
			car.steer =0f;
			car.throttle = 0.6f;
			StartCoroutine(StopCarInServiceStation(1.5f));
			Transform parent = previousPoint_.parent;

			int c = parent.childCount;
			for(int i=0;i<c;i++){
				parent.GetChild(i).gameObject.SetActive(true);
						
			}
			parent.gameObject.SetActive(false);

		}else if(tagging==5||tagging==6){
			//shopping-5 or Hospital-6
			currentObjectiveText = "Passenger dropped at the Hospital";
			// The hospital text set above is replaced for the mall.
			if(tagging ==5){
			currentObjectiveText= "Passenger dropped at the shopping mall";
			}
			((Game)car.gameObject.GetComponent(typeof(Game))).SetCash(110);
			dropPointCount=0;
			car.PauseCar();
			Camera.main.GetComponent<SmoothFollowCSharp>().height = 10f;
			Camera.main.GetComponent<SmoothFollowCSharp>().rotationOffset = -100f;
			Camera.main.GetComponent<SmoothFollowCSharp>().distance = 18;
			Camera.main.GetComponent<SmoothFollowCSharp>().rotationDamping = 18;
			Camera.main.GetComponent<SmoothFollowCSharp>().heightDamping = 18;
			for(int i=0;i<animations.Length;i++){
			// Entries that have already been destroyed are skipped.
			if(animations[i]!=null){
				animations[i].transform.parent = car.transform;
				animations[i].transform.position = car.transform.position;
				animations[i].transform.rotation = previousPoint_.rotation;
				animations[i].gameObject.SetActive(true);
				animations[i].Play("Drop");
				animations[i].transform.Translate(0,0,10f);
				( (Passenger)animations[i].gameObject.GetComponent(typeof(Passenger))).Drop();
				Destroy(animations[i].gameObject,5f);
				StartCoroutine(EndDropPassengerCoroutine(3f));
			}
				
			}
			
			Transform parent = previousPoint_.parent;
			
			int c = parent.childCount;
			for(int i=0;i<c;i++){
				parent.GetChild(i).gameObject.SetActive(true);
			}	
			parent.gameObject.SetActive(false);
		}
		// Picks the next objective's points. Example: with mission values {1,2}, after the pick
		// pointIndex is 1. The first unchecked drop point is shown with the arrow and next text,
		// and it sets dropPointCount, which hides the remaining drop points. When pointIndex
		// passes the end, every point is hidden.
		for(int i=0;i<points.Length;i++){
			BasePoint script = (BasePoint)points[i].GetComponent(typeof(BasePoint));
			if(pointIndex < objectiveScript.GetMissionValues().Length){
				if(script.GetTagging()==objectiveScript.GetMissionValues()[pointIndex] && !script.isChecked){
					if(((script.GetTagging()==1)&&(pickPointCount==1)) || ((script.GetTagging()==2)&&(dropPointCount==1))){
						points[i].gameObject.SetActive(false);
					}else{
						points[i].gameObject.SetActive(true);
						Arrow.GetComponent<Arrow>().target = points[i];
						if(script.tagging>2 && points[i].childCount>0){
							Arrow.GetComponent<Arrow>().target = points[i].GetChild(0);
							
						}
						if(script.GetTagging()==1)
							nextObjectiveText = "Pick Passenger";
						else if(script.GetTagging()==2)
							nextObjectiveText = "Drop Passenger";
						else if(script.GetTagging()==3)
							nextObjectiveText = "Now Fuel the taxi.";
						else if(script.GetTagging()==4)
							nextObjectiveText = "Fix the taxi at the Service station";
						else if(script.GetTagging()==5)
							nextObjectiveText = "Drop the passenger to the Shopping Mall";
						else if(script.GetTagging()==6)
							nextObjectiveText = "Drop the passenger at the Hospital";
					}
					if(script.GetTagging()==1)
						pickPointCount=1;
					if(script.GetTagging()==2)
						dropPointCount=1;
				}
			}else{
				points[i].gameObject.SetActive(false);
			}
		}
		// After completion the dialog text is left alone, because ShowObjectiveComplete has
		// already been called.
		if(!GameConstants.isMissionCompleted){
			//fill next objective
			missionDialog.SetCurrentObjectiveText(currentObjectiveText);
			missionDialog.SetNextObjectiveText(nextObjectiveText);
		}
	}
	
	/// <summary>
	/// Runs when the mission dialog closes. It hides the point just reached, and for service groups
	/// it re-enables that group's children. It then hides the dialog and returns the car and
	/// controls. Once every objective is done, the car is left marked as stopped.
	/// </summary>
	public void OnLevelCompleteEventListener(GameObject sender) {
		if(previousPoint!=null)
		{

			previousPoint.gameObject.SetActive(false);

			BasePoint script = (BasePoint)previousPoint.GetComponent(typeof(BasePoint));

			if(script.GetTagging()>2)
			{
				Transform parent = previousPoint.parent;
				int c = parent.childCount;
				for(int i=0;i<c;i++){
					parent.GetChild(i).gameObject.SetActive(true);
				}
			}
		}
		missionDialog.SetActive(false);
		car.ResumeCar();
		Controllers.SetActive(true);
		if(pointIndex < objectiveScript.GetMissionValues().Length)
		{
			car.ResumeCar();
		}
		else
		{
			car.isStopped = true;
			Controllers.SetActive(true);
		}
	}
	
	/// <summary>
	/// After the delay it hides the arrow and the last point, stops the car, disables the controls
	/// and hands off to Game.MissionComplete.
	/// </summary>
	IEnumerator MissionCompleteCoroutine(float time,GameObject previousPoint){
		yield return new WaitForSeconds(time);
		Arrow.SetActive(false);
		car.isStopped = true;
		previousPoint.SetActive(false);
		if(Controllers==null)
			Controllers = GameObject.Find("Controller");
		Controllers.SetActive(false);
		((Game)car.gameObject.GetComponent(typeof(Game))).MissionComplete();
	}

	
	/// <summary>
	/// Each passenger raises this when it reaches the car. The sender is hidden, and all picked
	/// passengers are parented to the car at its pose so they ride along until the drop.
	/// </summary>
	public void OnWalkCompleteEventListener(GameObject sender){
		PlayPickAnimation();
		sender.SetActive(false);
		for(int i=0;i<animations.Length;i++){
			animations[i].transform.parent = car.transform;
			animations[i].transform.position = car.transform.position;
			animations[i].transform.rotation = car.transform.rotation;
		}
	}
	
	public void PlayPickAnimation(){
		Camera.main.GetComponent<SmoothFollowCSharp>().Reset();
	}
	
	IEnumerator EndDropPassengerCoroutine(float time){
		yield return new WaitForSeconds(time);
		Camera.main.GetComponent<SmoothFollowCSharp>().Reset();
		car.ResumeCar();
	}
	
	/// <summary>
	/// The iTween oncomplete target for the fuel fade. It moves the car onto the pump point, lets
	/// it move again, and fades the overlay back over 1 second after a 1 second delay.
	/// </summary>
	public void AdjustCarPositionOnPetrolPump(GameObject position){
		car.transform.position = position.transform.position;
		car.transform.rotation = position.transform.rotation;
		iTween.FadeTo(blackBg,iTween.Hash("delay",1f, "time", 1, "alpha",0));
		car.isStopped = false;
		Camera.main.GetComponent<SmoothFollowCSharp>().Reset();

	}
	
	/// <summary>
	/// First stage of the repair drive: it cuts throttle, stops the car, and schedules the second
	/// stage 2 seconds later.
	/// </summary>
	IEnumerator StopCarInServiceStation(float time){
		yield return new WaitForSeconds(time);
		car.isStopped = true;
		car.throttle =0;
		StartCoroutine(StopCarInServiceStation2(2f));
	}
	IEnumerator StopCarInServiceStation2(float time){
		yield return new WaitForSeconds(time);
		car.ResumeCar();
		Camera.main.GetComponent<SmoothFollowCSharp>().Reset();
		Controllers.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		// GameObject.Find returns only active objects, so the lookup is repeated each frame until
		// a Controller is found.
		if(Controllers==null){
			Controllers = GameObject.Find("Controller");
		}
	}
}
