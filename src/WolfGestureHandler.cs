/*
 * Tracks finger drags across one wolf object. Each drag move raycasts the finger position and
 * records whether the drag has entered and then left this wolf; each exit counts as a passage and
 * plays fur particles. On the first passage in a drag, with passLimit 1, the wolf switches to
 * AlmostShavedWolf and one life is removed through GameStateSingleton. Entering rotates the wolf
 * 15° about Y, and leaving or ending the drag rotates it back; objectRotated keeps these two
 * rotations balanced. Every instance listens to the same global drag events and matches hits by
 * its own object name.
 */
using UnityEngine;

public class WolfGestureHandler : MonoBehaviour
{
    /// <summary>
    /// The passage count at which the wolf counts as sheared. With 1, the first full pass in a drag
    /// triggers it.
    /// </summary>
    private int passLimit = 1;
    /// <summary>
    /// When true, reaching the first passage also removes a life.
    /// </summary>
    private bool removeLife = true;
    private GameObject DragTrail;
    private GameObject FurFlocks;
    private ParticleSystem Fur;
    /// <summary>
    /// wasObjectExited and wasObjectEntered record whether the current drag is inside this wolf. A
    /// passage is counted on the change from inside to outside.
    /// </summary>
    private bool wasObjectExited = true;
    private bool objectRotated;
    private GameObject sourceObject;

    public Material AlmostShavedWolf;
    private int numPassages;
    private bool canRaycast;
    private bool wasObjectEntered;
    public AudioClip ShortShave;
    public AudioClip MiddleShave;

    // Use this for initialization
    void Start()
    {
        // DoFurEmiter reads sourceObject's name, so sourceObject has to be set first.
        sourceObject = this.gameObject;
        DoFurEmiter();
        DragTrail = GameObject.Find("GestureTrail");
    }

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

    private void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
        // canRaycast only allows hit testing between drag begin and drag end.
        canRaycast = true;
        DragTrail.renderer.enabled = true;
        ManageAudio(true);
    }

    private void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (canRaycast)
        {
            findGameObjectHits(sourceObject.name, fingerPos);
            // Uses the z distance between camera and trail as the depth for ScreenToWorldPoint.
            // For example, a trail at z 0 and a camera at z -10 give 10, which keeps the trail at
            // its own depth when the camera looks along z.
            float dist = Mathf.Abs(DragTrail.transform.position.z - Camera.main.transform.position.z);
            Vector3 trailPos = Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, dist));
            DragTrail.transform.position = trailPos;
        }

        // Whenever the source is silent, the middle clip is started again, so shaving sound
        // continues for as long as the drag moves.
        if (!audio.isPlaying)
        {
            ManageAudio(false);
        }
    }

    private void FingerGestures_OnDragEnd(Vector2 fingerPos)
    {
        // Drag end always stops the particles and animation and clears the inside state, so the
        // next drag starts outside the wolf.
        canRaycast = false;
        DragTrail.renderer.enabled = false;
        ManageAudio(true);
        Fur.Stop();
        sourceObject.GetComponent<AnimateSprite>().StopAnimation(AlmostShavedWolf);
        wasObjectExited = true;
        wasObjectEntered = false;
        if (objectRotated)
        {
            // If the drag ended while inside the wolf, this undoes the entry rotation.
            sourceObject.transform.Rotate(0, -15, 0);
            objectRotated = false;
        }

        if (numPassages >= passLimit)
        {
        }
        else if (numPassages < 3 && numPassages > 0)
        {
            sourceObject.renderer.material = AlmostShavedWolf;
        }
        // Passages are counted per drag, so every new drag can reach numPassages 1 again and
        // remove another life.
        numPassages = 0;
    }

    /// <summary>
    /// true stops the source and plays the short clip once; false assigns the middle clip and plays
    /// it.
    /// </summary>
    private void ManageAudio(bool playShortSound)
    {
        if (playShortSound)
        {
            audio.Stop();
            audio.PlayOneShot(ShortShave);
        }
        else
        {
            audio.clip = MiddleShave;
            audio.Play();
        }
    }

    /// <summary>
    /// Matches hits by object name, so any object with the same name as this wolf counts as a hit.
    /// </summary>
    private void findGameObjectHits(string target, Vector2 position)  //raycasting to find any Wolvies that are hit while dragging
    {
        bool foundWolf = false;
        if (canRaycast)
        {
            Ray ray = Camera.main.ScreenPointToRay(position);
            RaycastHit[] hit = Physics.RaycastAll(ray);

            for (int i = 0; i < hit.Length; i++)
            {
                // A matching hit always breaks out, through either the entry branch or the
                // already-inside branch, so foundWolf stays true. Non-matching hits before it only
                // set foundWolf to false.
                if (hit[i].collider.gameObject.name == target)
                {
                    foundWolf = true;
                    PositionFurEmitter(hit[i].collider.gameObject.transform.position);
                    if (!wasObjectEntered)
                    {
                        wasObjectEntered = true;
                        wasObjectExited = false;
                        if (!objectRotated)
                        {
                            sourceObject.transform.Rotate(0, 15, 0);
                            objectRotated = true;
                        }
                        break;
                    }
                    else if (!wasObjectExited)
                    {
                        break;
                    }
                }
                else
                {
                    foundWolf = false;
                }
            }
            // Being inside on the last move and finding no hit on this one means the finger has
            // left the wolf, which counts as one passage.
            if (!foundWolf && wasObjectEntered)
            {
                wasObjectExited = true;
                wasObjectEntered = false;
                if (objectRotated)
                {
                    sourceObject.transform.Rotate(0, -15, 0);
                    objectRotated = false;
                }
                countPassages();
                // The particles start on exit and are stopped at drag end.
                Fur.Play();
            }
        }
    }

    /// <summary>
    /// Names are checked in order: "Robot" uses SparkParticles, then "Camo" uses BushWolfParticles,
    /// and anything else uses FurParticles. The chosen object has to exist and carry a
    /// ParticleSystem.
    /// </summary>
    private void DoFurEmiter()
    {
        if (sourceObject.name.Contains("Robot"))
        {
            FurFlocks = GameObject.Find("SparkParticles");
        }
        else if (sourceObject.name.Contains("Camo"))
        {
            FurFlocks = GameObject.Find("BushWolfParticles");
        }
        else
        {
            FurFlocks = GameObject.Find("FurParticles");
        }
        Fur = FurFlocks.GetComponent<ParticleSystem>();
    }

    private void PositionFurEmitter(Vector3 position)
    {
        // Moves the emitter to the wolf's transform position, not to the ray's hit point.
        FurFlocks.transform.position = position;
    }

    private void countPassages()
    {
        // With passLimit 1, the first exit gives numPassages 1, which equals the limit: the
        // animation is stopped, the material is set, AnimateSprite is started, and one life is
        // removed.
        numPassages++;

        if (numPassages == passLimit)
        {
            sourceObject.GetComponent<AnimateSprite>().StopAnimation(AlmostShavedWolf);
            ChangeMaterials(true);
            sourceObject.renderer.material = AlmostShavedWolf;
            if (numPassages == 1 && removeLife)
            {
                GameStateSingleton.Instance.RemoveLives(1);
            }
        }
        else if (numPassages < passLimit)
        {
            ChangeMaterials(false);
        }
    }

    private void ChangeMaterials(bool isShearedWolf)
    {
        // Both paths assign AlmostShavedWolf and call StartAnimation(true).
        if (isShearedWolf)
        {
            sourceObject.renderer.material = AlmostShavedWolf;
            sourceObject.GetComponent<AnimateSprite>().StartAnimation(true);
        }
        else if (!isShearedWolf)
        {
            sourceObject.renderer.material = AlmostShavedWolf;
            sourceObject.GetComponent<AnimateSprite>().StartAnimation(true);
        }
    }

    // retrieves the attributes of  a wolf's respective unlock status listing
    private void GetWolfAttributes(GameObject WolfType)
    {
        // Looks up Config on CameraMainMenu twice, once to fetch the row for this wolf's name and
        // once to split it into an array.
        string tempStr = GameObject.Find("CameraMainMenu").GetComponent<Config>().FetchAttributeRow(WolfType.name, true);
        string[] tempArr = GameObject.Find("CameraMainMenu").GetComponent<Config>().makeArrayFromString(tempStr);
    }
}  //end Script
