/*
 * Tracks a finger drag with a trail object and counts how often the drag leaves an object named
 * "Cube". Drag begin finds the trail and turns raycasting on. Each drag move raycasts at the
 * finger, moves the wool emitter onto the cube while it is hit, and flips the entered and exited
 * flags. Leaving the cube adds one passage and plays the wool particles. Drag end hides the trail,
 * stops the particles and resets the count and flags.
 */
using UnityEngine;

public class DragAndDropDefaultGestures : MonoBehaviour
{
    Rigidbody draggedBody;
	GameObject DragTrail;
	GameObject WoolFlocks;
	ParticleSystem Wool;
	bool canRaycast;
	bool wasObjectEntered;
	/// <summary>
	/// Starts true, matching the reset in drag end, so each drag begins in the outside state.
	/// </summary>
	bool wasObjectExited = true;

	private int numPassages { get; set; }

	void OnEnable()
    {
        FingerGestures.OnDragBegin += FingerGestures_OnDragBegin;
        FingerGestures.OnDragMove += FingerGestures_OnDragMove;
        FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
    }

    void OnDisable()
    {
        FingerGestures.OnDragBegin -= FingerGestures_OnDragBegin;
        FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
        FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;
    }
    
    void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
		DragTrail = GameObject.Find("Trail");
		
			//start tracking
		canRaycast = true;
			DragTrail.renderer.enabled = true;
    }
    
    void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
		
		if(canRaycast){
			findGameObjectHits("Cube", fingerPos);
				
				// Uses the trail's z distance from the camera as screen depth, so the trail
				// follows the finger without changing that distance.
				var moveInZ = Mathf.Abs (DragTrail.transform.position.z - Camera.main.transform.position.z);
				Vector3 newPosition = Camera.main.ScreenToWorldPoint(new Vector3 (fingerPos.x, fingerPos.y, moveInZ));

		       DragTrail.transform.position = newPosition;
		}
    }
    
    void FingerGestures_OnDragEnd(Vector2 fingerPos)
    {
		canRaycast = false;
		DragTrail.renderer.enabled = false;
		if (Wool != null)
			Wool.Stop ();
		
		Debug.Log("Stopped Tracking");
		
		// The count is per drag, so passages from earlier drags are not carried over.
		numPassages = 0;
		
		wasObjectExited = true;
		wasObjectEntered = false;
    }
    
    Rigidbody PickRigidbody(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            return hit.rigidbody;
        }
        else
            return null;
    }

		//Send Raycast Pack through Array
	void findGameObjectHits(string target, Vector2 position)
	{
		bool inTriggerCube = false;
		
		if(canRaycast){
			Ray ray = Camera.main.ScreenPointToRay(position);
			RaycastHit[] rayResults = Physics.RaycastAll(ray);
		
			for (int i = 0; i < rayResults.Length; i++){
				string hitName = rayResults[i].collider.gameObject.name;
				
				if(hitName == target){
					inTriggerCube = true;
					// The emitter is moved onto the cube on every move that hits it, which also
					// sets Wool before any exit can call Play.
					DoWoolEmmiter(rayResults[i].collider.gameObject.transform.position);
					
					if (!wasObjectEntered){
							
						Debug.Log("Entered Cube!");
						wasObjectEntered = true;
						wasObjectExited = false;
						break;
						
					}
					
					else if(!wasObjectExited) {
						Debug.Log("Still Inside of Cube!");
						break;
					}
				}
				
				else {
					inTriggerCube = false;
				}
			}
			
			// An exit is a move whose final hit state is outside while entered is still set.
			// Entering and leaving twice in one drag gives numPassages of 2.
			if(!inTriggerCube && wasObjectEntered) {
						wasObjectExited = true;
						wasObjectEntered = false;
						countPassages ();
						Wool.Play();	
						Debug.Log("Exited Cube!");
						Debug.Log(numPassages);
					}
		}
		
	}
	
	// Function to Activate Wool Emmiter
	
		void DoWoolEmmiter(Vector3 position)
		{
			
			// Looked up by name on every hit, so the scene must contain an object with this name.
			WoolFlocks = GameObject.Find("WoolParticleEmmiter");
			Wool = WoolFlocks.GetComponent<ParticleSystem>();

				WoolFlocks.transform.position = position;
		}
	
	
	// Function to Count Passages
	
		void countPassages()
		{
			numPassages++;
		}
}
