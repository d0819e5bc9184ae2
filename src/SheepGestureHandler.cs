/*
 * Shears one sheep object by dragging. Every instance subscribes to the global drag events, so
 * each sheep reacts to every drag. Drag moves raycast for an object with exactly this object's
 * name. Each entry and each exit counts as a passage, and when the count equals passLimit, read
 * from Config attributes, wool and one sheared sheep are added to GameStateSingleton and the
 * material is swapped. The entered, exited and rotated flags and numPassages are shared by the
 * handlers, and drag end resets them.
 */
using UnityEngine;

public class SheepGestureHandler : MonoBehaviour {
    private GameObject DragTrail;
    private GameObject WoolFlocks;
    private ParticleSystem Wool;

    public Material ShearedSheep;
    public AudioClip StopShave;
    public AudioClip MiddleShave;
    public AudioClip StartShave;

    /// <summary>
    /// This is a 15-degree Y tilt applied while the finger is over the sheep; it is undone exactly
    /// once on exit or drag end.
    /// </summary>
    private bool objectRotated = false;
    private GameObject sourceObject;
    /// <summary>
    /// Counts entries plus exits within the current drag. The count resets on drag end, so
    /// passLimit must be reached in one drag.
    /// </summary>
    private int numPassages = 0;
    private int passLimit = 0;
    private int woolAmmount = 0;
    private int woolModifier = 0;
    private bool removeLife = false;
    private bool wasObjectEntered = false;
    /// <summary>
    /// Starts true because a drag begins with the finger outside the sheep. The entered and exited
    /// flags always flip together.
    /// </summary>
    private bool wasObjectExited = true;
    private bool canRaycast = false;

    void Start() {
        sourceObject = gameObject;
        DoWoolEmiter();
        DragTrail = GameObject.Find("GestureTrail");
    }

    void OnEnable()
    {
        // Hook into the OnFingerXXX events
        FingerGestures.OnDragBegin += FingerGestures_OnDragBegin;
        FingerGestures.OnDragMove += FingerGestures_OnDragMove;
        FingerGestures.OnDragEnd += FingerGestures_OnDragEnd;
    }
    void OnDisable()
    {
        // Unhook the OnFingerXXX events
        FingerGestures.OnDragBegin -= FingerGestures_OnDragBegin;
        FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
        FingerGestures.OnDragEnd -= FingerGestures_OnDragEnd;
    }

    private void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
        canRaycast = true;
        DragTrail.renderer.enabled = true;
        ManageAudio(StartShave, true);
    }

    private void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if(canRaycast){
            findGameObjectHits(sourceObject.name, fingerPos);
            // Keeps the trail at its current depth, since ScreenToWorldPoint's z is the distance
            // in front of the camera.
            float distance_to_screen = Mathf.Abs(DragTrail.transform.position.z - Camera.main.transform.position.z);

            Vector3 screenPosition = Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, distance_to_screen));
            DragTrail.transform.position = screenPosition;
        }
        // Restarts the middle clip whenever the source falls silent, so it repeats for the rest of
        // the drag.
        if (!audio.isPlaying) { ManageAudio(MiddleShave, false); }
    }

    private void FingerGestures_OnDragEnd(Vector2 fingerPos)
    {
        canRaycast = false;
        DragTrail.renderer.enabled = false;
        ManageAudio(StopShave, false);
        Wool.Stop();

        // Objects whose name contains "Little" skip the AnimateSprite calls here and in the other
        // places.
        if(!sourceObject.name.Contains("Little")) { sourceObject.GetComponent<AnimateSprite>().StopAnimation(ShearedSheep);}
        wasObjectExited = true;
        wasObjectEntered = false;
        // Untilts the sheep if the drag ended while the finger was still over it.
        if (objectRotated)
        {
            sourceObject.transform.Rotate(0, -15, 0);
            objectRotated = false;
        }
        numPassages = 0;
    }

    /// <summary>
    /// The start clip is played with PlayOneShot and leaves audio.clip as it is. The other clips
    /// replace audio.clip so that Play and isPlaying refer to them.
    /// </summary>
    private void ManageAudio(AudioClip clip, bool isStart) {
        if (isStart) {
            audio.Stop();
            audio.PlayOneShot(clip);
        } else {
            audio.Stop();
            audio.clip = clip;
            audio.Play();
        }
    }
    
    private void findGameObjectHits(string target, Vector2 position)
    {
        bool isHit = false;
        if(canRaycast)
        {
            Ray ray_to_check = Camera.main.ScreenPointToRay(position);
            RaycastHit[] hits = Physics.RaycastAll(ray_to_check);

            // Every match breaks out of the loop, so isHit ends true exactly when this object is
            // among the hits, even if other hits follow it.
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.gameObject.name == target)
                {
                    isHit = true;

                    // Attributes are read before countPassages, so passLimit is set by the time
                    // the first entry is counted.
                    GetSheepAttributes(hits[i].collider.gameObject);
                    PositionWoolEmitter(hits[i].collider.gameObject.transform.position);
                    if (!wasObjectEntered)
                    {
                        wasObjectEntered = true;
                        wasObjectExited = false;


                        if (!objectRotated)
                        {
                            countPassages();
                        
                            Wool.Play();
                            sourceObject.transform.Rotate(0, 15, 0);
                            objectRotated = true;
                        }
                        break;
                    }else if (!wasObjectExited) { break; }
                }else{ isHit = false; }
            }
            // The finger was over the sheep and has left, which counts as a passage. For example,
            // with passLimit 3: enter (1), exit (2), enter again (3) shears the sheep.
            if (isHit == false && wasObjectEntered)
            {
                wasObjectExited = true;
                wasObjectEntered = false;
                if (objectRotated)
                {
                    sourceObject.transform.Rotate(0, -15, 0);
                    objectRotated = false;
                }
                countPassages();
                Wool.Play();
            }
        }
    }

    /// <summary>
    /// Black sheep use the black particle object. Every sheep of one kind moves and plays that
    /// single shared emitter.
    /// </summary>
    private void DoWoolEmiter() {
        if (sourceObject.name.Contains("Black")) { WoolFlocks = GameObject.Find("WoolParticlesBlack"); }
        else { WoolFlocks = GameObject.Find("WoolParticles"); }

        Wool = WoolFlocks.GetComponent<ParticleSystem>();
    }

    private void PositionWoolEmitter(Vector3 position) {
        WoolFlocks.transform.position = position;
    }

    private void countPassages() {
        numPassages++;

        // Equality means passages beyond passLimit do nothing, so wool is awarded at most once per
        // drag. A passLimit of 0 or less is never reached.
        if (numPassages == passLimit) {
            GameStateSingleton.Instance.AddWool(woolAmmount + woolModifier);
            if (!sourceObject.name.Contains("Little")) { sourceObject.GetComponent<AnimateSprite>().StopAnimation(ShearedSheep); }
            ChangeMaterials(true);
            GameStateSingleton.Instance.AddShearedSheep(1);
            sourceObject.renderer.material = ShearedSheep;

            // A life is lost only when the sheep is sheared on its very first passage, which means
            // passLimit 1 with removeLife true.
            if (numPassages == 1 && removeLife) { GameStateSingleton.Instance.RemoveLives(1); }
        } else if (numPassages < passLimit) { ChangeMaterials(false); }
    }

    private void ChangeMaterials(bool isShearedSheep) {
        if(isShearedSheep){
            sourceObject.renderer.material = ShearedSheep;

            if(!sourceObject.name.Contains("Little")) { sourceObject.GetComponent<AnimateSprite>().StartAnimation(true); }
        }
    }

    private void GetSheepAttributes(GameObject sheepType) {
        string sheepData = GameObject.Find("CameraMainMenu").GetComponent<Config>().FetchAttributeRow(sheepType.name, true);           

        string[] attributes = GameObject.Find("CameraMainMenu").GetComponent<Config>().makeArrayFromString(sheepData);

        // Only fields 2, 4 and 6 of the attribute row are used. int.Parse and bool.Parse throw on
        // text that is not a number or true/false.
        woolAmmount = int.Parse(attributes[2]);
        passLimit = int.Parse(attributes[4]);
        removeLife = bool.Parse(attributes[6]);

        // The product is truncated toward zero. For example, 10 wool with a ModifierValue of 0.25
        // gives 2.5, which becomes 2, so 12 wool is added on shearing.
        woolModifier = (int)((woolAmmount) * GameStateSingleton.Instance.unlockableItems.shaverProperties.ModifierValue);
        Debug.Log("passes to shave: " + passLimit);
    }
}
