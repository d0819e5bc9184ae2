/*
 * Runs a scrolling store carousel. Awake reads a Hashtable of items from the Config component on
 * the "CameraStore" object, choosing the table by unlockableType, and builds one prefab thumbnail
 * per entry, placed along the gallery's local x axis. Each LateUpdate reads touch or mouse input
 * and projects it onto a plane through the gallery bar to get a drag distance. ScrollGallery turns
 * that distance into a scrolling offset and hands snapping to a UIEffectTransformRelativeCoords
 * effect, and UpdateGallery then works out the selected index from the gallery's actual position
 * and flips the thumbnails it passed. Zooming is split in two: SetupThumbnailZoom starts it, and
 * PostZoomInSetup or PostZoomOutSetup must run once the thumbnail's zoom effect ends, because only
 * they turn scrolling back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scrolling moves the whole gallery transform, not the thumbnails. The gallery's localPosition is
/// m_f3BasePosition plus m_fScrollingOffset along localRight, and the offset is 0 or negative, so a
/// higher index means a more negative offset.
/// </summary>
public class UniflowGallery : MonoBehaviour {
  #region Public Inner Types

  /// <summary>
  /// Picks the flip poses the galleryLayout setter writes into the public left, centered and right
  /// fields.
  /// </summary>
  public enum EUniflowGalleryLayout {
    Horizontal,
    Vertical,
    DiagonalUpLeft,
    DiagonalUpRight,
    JukeboxLeft,
    JukeboxRight
  }
  #endregion
  #region Hardcoded fields

  public const string mc_oZoomMaterialPath = "mat_UniflowThumbnailAlwaysVisible";
  public const string mc_oThumbnailPrefabPath = "StoreItem";
  public const string mc_oBackgroundPrefabPath = "prefab_UniflowBackground";
  public const string mc_oGizmoIconPath = "icon_Uniflow.png";

  /// <summary>
  /// Static, so every gallery shares one material, and Awake loads it only while it is still null.
  /// </summary>
  public static Material ms_oZoomedThumbnailMaterial;

  Config config;

  #endregion
  #region Inspector Variables

  /// <summary>
  /// Selects which Hashtable of the Config component GetUnlockablesByType copies into photoList;
  /// any other value leaves photoList as an empty table.
  /// </summary>
  public UnlockableTypes.types unlockableType;

  /// <summary>
  /// Half the height of the input band around the bar. A drag point whose distance from the bar is
  /// above this value gives no scrolling, and OnDrawGizmos draws the band's two edges.
  /// </summary>
  [HideInInspector][SerializeField] float m_fPlaneColliderHalfSize = 1.5f;
  [HideInInspector][SerializeField] int m_iSelectedThumbnailAtStart;
  [HideInInspector][SerializeField] int m_iSelectedThumbnailIndex;
  [SerializeField][HideInInspector] EUniflowGalleryLayout m_eGalleryLayout;
  [HideInInspector][SerializeField] float m_fThumbnailRatio = 1.0f;

  /// <summary>
  /// Measured in screen pixels from where the press began; once a drag passes this value it counts
  /// as user scrolling.
  /// </summary>
  float m_fScrollingThreshold = 7.0f;
  /// <summary>
  /// A swipe speed in screen pixels per second: a frame at or above it marks a swipe as pending.
  /// </summary>
  float m_fMinDistanceToSwipe = 175.0f;
  /// <summary>
  /// Also in pixels per second. Frames between this value and the swipe speed clear a pending
  /// swipe. Slower frames, such as a pause just before release, leave a pending swipe in place.
  /// </summary>
  float m_fSwipeLowPassFilter = 10.0f;

  public UnityEngine.Texture[] backgroundImgs;
  public GameObject m_rThumbnailPrefab;
  

  /// <summary>
  /// Gap in gallery-local units between thumbnail centres, so thumbnail i sits at x = i * spacing;
  /// PostZoomInSetup swaps it for a zoom spacing and SetupThumbnailZoom puts it back.
  /// </summary>
  [HideInInspector][SerializeField] float m_fThumbnailSpacing = 0.35f;
  float m_fRecenteringDuration = 0.25f;
  float m_fFlippingDuration = 0.45f;
  float m_fZoomingDuration = 0.3f;
  /// <summary>
  /// The nine public pose fields are written only by the galleryLayout setter here.
  /// </summary>
  [HideInInspector]
  public Vector3 leftFlippingPosition;
  [HideInInspector]
  public Vector3 leftFlippingRotation;
  [HideInInspector]
  public float leftFlippingScale;
  [HideInInspector]
  public Vector3 centeredFlippingPosition;
  [HideInInspector]
  public Vector3 centeredFlippingRotation;
  [HideInInspector]
  public float centeredFlippingScale;
  [HideInInspector]
  public Vector3 rightFlippingPosition;
  [HideInInspector]
  public Vector3 rightFlippingRotation;
  [HideInInspector]
  public float rightFlippingScale;
  public bool zoomThumbnailOnClick = true;
  public Color ambientColor = Color.grey;
  /// <summary>
  /// Filled in Awake from Config. Its enumeration order is the thumbnails' index order, and a
  /// Hashtable does not keep insertion order.
  /// </summary>
  Hashtable photoList = new Hashtable();
  TextMesh nameText;
  TextMesh woolText;
  TextMesh pointsText;
  TextMesh priceText;
  TextMesh shavesText;
  /// <summary>
  /// Created and cleared in Awake and not read anywhere else in this class.
  /// </summary>
  List<GameObject> generatedItems;

  /// <summary>
  /// Turned off while a zoom effect plays; ScrollGallery and the selectedThumbnail setter do
  /// nothing while it is false.
  /// </summary>
  bool m_bCanScroll = true;
  /// <summary>
  /// Scales the distance a non-zoomed swipe carries on, applied together with the recentering
  /// duration in ScrollGallery.
  /// </summary>
  float m_fSwipeScrollingFactor = 0.2f;

  /// <summary>
  /// Start reads this index. The setter clamps it to [0, count-1], and an empty photoList gives [0,
  /// 0]; for example 7 with 5 items stores 4.
  /// </summary>
  public int selectedThumbnailAtStart {
    get { return m_iSelectedThumbnailAtStart; }
    set {
      var thumbnailCount = photoList.Count;
      if (thumbnailCount > 0) {
        thumbnailCount--;
      }

      m_iSelectedThumbnailAtStart = Mathf.Clamp(value, 0, thumbnailCount);
    }
  }

  /// <summary>
  /// Setting this does not change the index directly: it starts a recentering animation toward the
  /// clamped index, and UpdateGallery updates the stored index as the gallery moves.
  /// </summary>
  public int selectedThumbnail {
    get { return m_iSelectedThumbnailIndex; }
    set {
      if (m_bCanScroll) {
        var clampedValue = Mathf.Clamp(value, 0, m_iThumbnailCount - 1);
        StartRecentering(clampedValue);
      }
    }
  }

  /// <summary>
  /// Lower bound float.Epsilon keeps the ratio positive, because it scales thumbnail width and the
  /// zoom sizing.
  /// </summary>
  public float thumbnailRatio {
    get { return m_fThumbnailRatio; }
    set { m_fThumbnailRatio = Mathf.Clamp(value, float.Epsilon, float.MaxValue); }
  }

  public float thumbnailSpacing {
    get { return m_fThumbnailSpacing; }
    set { m_fThumbnailSpacing = Mathf.Clamp(value, float.Epsilon, float.PositiveInfinity); }
  }

  /// <summary>
  /// The stored value is half the size, so writing 3 stores 1.5 and reading gives 3 back.
  /// </summary>
  public float planeColliderSize {
    get { return m_fPlaneColliderHalfSize * 2.0f; }
    set { m_fPlaneColliderHalfSize = Mathf.Clamp(value * 0.5f, float.Epsilon, float.PositiveInfinity); }
  }

  public EUniflowGalleryLayout galleryLayout {
    get { return m_eGalleryLayout; }
    // Every pose is reset to zero first, so each layout sets only the axes it needs. No case sets
    // a scale, so all three flip scales end at 0.
    set {
      leftFlippingPosition = Vector3.zero;
      centeredFlippingPosition = Vector3.zero;
      rightFlippingPosition = Vector3.zero;

      leftFlippingRotation = Vector3.zero;
      centeredFlippingRotation = Vector3.zero;
      rightFlippingRotation = Vector3.zero;

      leftFlippingScale = 0.0f;
      centeredFlippingScale = 0.0f;
      rightFlippingScale = 0.0f;

      switch (value) {
        case EUniflowGalleryLayout.Horizontal:
          leftFlippingPosition.x = -0.75f;
          leftFlippingRotation.y = -80.0f;

          centeredFlippingPosition.z = -0.5f;

          rightFlippingPosition.x = 0.75f;
          rightFlippingRotation.y = 80.0f;

          break;
        case EUniflowGalleryLayout.Vertical:
          leftFlippingPosition.x = -0.75f;
          leftFlippingRotation.y = -80.0f;
          leftFlippingRotation.z = -90.0f;

          centeredFlippingPosition.z = -0.5f;
          centeredFlippingRotation.z = -90.0f;

          rightFlippingPosition.x = 0.75f;
          rightFlippingRotation.y = 80.0f;
          rightFlippingRotation.z = -90.0f;

          break;
        case EUniflowGalleryLayout.DiagonalUpLeft:
          leftFlippingPosition.x = -0.75f;
          leftFlippingRotation.y = -80.0f;

          centeredFlippingPosition.z = -0.5f;
          centeredFlippingRotation.z = -45.0f;

          rightFlippingPosition.x = 0.75f;
          rightFlippingRotation.y = 80.0f;

          break;
        case EUniflowGalleryLayout.DiagonalUpRight:
          leftFlippingPosition.x = -0.75f;
          leftFlippingRotation.y = -80.0f;

          centeredFlippingPosition.z = -0.5f;
          centeredFlippingRotation.z = 45.0f;

          rightFlippingPosition.x = 0.75f;
          rightFlippingRotation.y = 80.0f;

          break;
        case EUniflowGalleryLayout.JukeboxLeft:
          leftFlippingPosition.x = -0.75f;
          leftFlippingRotation.y = -90.0f;
          leftFlippingRotation.z = -270.0f;

          // Jukebox layouts push the centred pose along z (+1.5 left, -1.5 right) and turn the
          // sides -90 degrees about y instead of the 80-degree fans used above.
          centeredFlippingPosition.z = 1.5f;
          centeredFlippingRotation.y = -90.0f;

          rightFlippingPosition.x = 0.75f;
          rightFlippingRotation.y = -90.0f;
          rightFlippingRotation.z = -270.0f;

          break;
        case EUniflowGalleryLayout.JukeboxRight:
          leftFlippingPosition.x = -0.75f;
          leftFlippingRotation.y = -90.0f;
          leftFlippingRotation.z = -270.0f;

          centeredFlippingPosition.z = -1.5f;
          centeredFlippingRotation.y = -90.0f;

          rightFlippingPosition.x = 0.75f;
          rightFlippingRotation.y = -90.0f;
          rightFlippingRotation.z = -270.0f;

          break;
      }

      m_eGalleryLayout = value;
    }
  }
  #endregion
  #region Event Delegates

  /// <summary>
  /// Raised by UpdateGallery when the index read from the gallery position changes, with the
  /// previous and new thumbnails.
  /// </summary>
  public delegate void OnSelectedThumbnailUpdate(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailPrevious, UniflowThumbnail a_rThumbnailSelected);
  OnSelectedThumbnailUpdate m_dOnSelectedThumbUpdateHandler;
  public OnSelectedThumbnailUpdate onSelectedThumbnailUpdateHandler {
    get { return m_dOnSelectedThumbUpdateHandler; }
    set { m_dOnSelectedThumbUpdateHandler = value; }
  }

  /// <summary>
  /// Return value is a vote used by ShouldZoom: every handler in the list is called, and a single
  /// false stops the zoom.
  /// </summary>
  public delegate bool OnThumbnailClickEvent(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailClicked);
  OnThumbnailClickEvent m_dOnThumbClickEventHandler;
  public OnThumbnailClickEvent onThumbnailClickEventHandler {
    get { return m_dOnThumbClickEventHandler; }
    set { m_dOnThumbClickEventHandler = value; }
  }

  public delegate void OnThumbnailZoomInEffectStart(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailZoomedIn);
  OnThumbnailZoomInEffectStart m_dOnThumbZoomInEffectStartHandler;
  public OnThumbnailZoomInEffectStart onThumbnailZoomInEffectStartHandler {
    get { return m_dOnThumbZoomInEffectStartHandler; }
    set { m_dOnThumbZoomInEffectStartHandler = value; }
  }

  public delegate void OnThumbnailZoomInEffectEnd(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailZoomedIn);
  OnThumbnailZoomInEffectEnd m_dOnThumbZoomInEffectEndHandler;
  public OnThumbnailZoomInEffectEnd onThumbnailZoomInEffectEndHandler {
    get { return m_dOnThumbZoomInEffectEndHandler; }
    set { m_dOnThumbZoomInEffectEndHandler = value; }
  }

  public delegate void OnThumbnailZoomOutEffectStart(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailZoomedOut);
  OnThumbnailZoomOutEffectStart m_dOnThumbZoomOutEffectStartHandler;
  public OnThumbnailZoomOutEffectStart onThumbnailZoomOutEffectStartHandler {
    get { return m_dOnThumbZoomOutEffectStartHandler; }
    set { m_dOnThumbZoomOutEffectStartHandler = value; }
  }

  public delegate void OnThumbnailZoomOutEffectEnd(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailZoomedOut);
  OnThumbnailZoomOutEffectEnd m_dOnThumbZoomOutEffectEndHandler;
  public OnThumbnailZoomOutEffectEnd onThumbnailZoomOutEffectEndHandler {
    get { return m_dOnThumbZoomOutEffectEndHandler; }
    set { m_dOnThumbZoomOutEffectEndHandler = value; }
  }

  /// <summary>
  /// Return value is a vote used by ShouldRecenter; any false stops that recentering animation from
  /// starting.
  /// </summary>
  public delegate bool OnRecenteringEvent(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailFrom, UniflowThumbnail a_rThumbnailTo);
  OnRecenteringEvent m_dOnRecenteringEventHandler;
  public OnRecenteringEvent onRecenteringEventHandler {
    get { return m_dOnRecenteringEventHandler; }
    set { m_dOnRecenteringEventHandler = value; }
  }

  public delegate void OnRecenteringEffectStart(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailFrom, UniflowThumbnail a_rThumbnailTo);
  OnRecenteringEffectStart m_dOnRecenteringEffectStartHandler;
  public OnRecenteringEffectStart onRecenteringEffectStartHandler {
    get { return m_dOnRecenteringEffectStartHandler; }
    set { m_dOnRecenteringEffectStartHandler = value; }
  }

  public delegate void OnRecenteringEffectEnd(UniflowGallery a_rGallery, UniflowThumbnail a_rThumbnailSelected);
  OnRecenteringEffectEnd m_dOnRecenteringEffectEndHandler;
  public OnRecenteringEffectEnd onRecenteringEffectEndHandler {
    get { return m_dOnRecenteringEffectEndHandler; }
    set { m_dOnRecenteringEffectEndHandler = value; }
  }
  #endregion
  #region States

  public bool isZoomed {
    get { return m_bZoomMode; }
  }

  /// <summary>
  /// Set while the user drags so the next frame without scrolling snaps to a thumbnail. Each start
  /// and stop of recentering clears it.
  /// </summary>
  bool m_bIsRecenteringPending = false;
  bool m_bZoomMode = false;
  bool m_bIsUserScrolling = false;
  bool m_bIsUserSwipePending = false;

  /// <summary>
  /// Stays true from the frame the drag passes m_fScrollingThreshold until the press is released.
  /// Until then, m_iIndexScrollingStartedOn is refreshed each frame.
  /// </summary>
  bool m_bUserScrolledEnough = false;
  bool m_bUserInput = false;

  public bool isScrolling {
    get { return m_bIsUserScrolling; }
  }
  #endregion
  #region Cached References and Values

  /// <summary>
  /// Index in this list matches the index passed to AddThumbnailToGallery and used by every offset
  /// conversion, so the list must stay in creation order.
  /// </summary>
  List<UniflowThumbnail> m_rThumbnails;
  int m_iThumbnailCount;
  /// <summary>
  /// Selected index when the current drag passed its threshold; the snap in ScrollGallery uses it
  /// so it does not step against the drag's direction.
  /// </summary>
  int m_iIndexScrollingStartedOn;

  /// <summary>
  /// Animates the gallery's local position back to a thumbnail. Its finalPositionOffset is kept
  /// equal to the current offset so other code sees a consistent target.
  /// </summary>
  UIEffectTransformRelativeCoords m_rUIEffectRecentring;

  /// <summary>
  /// Gallery local position at scrolling offset 0, where thumbnail 0 is centred; zooming moves it
  /// and zooming out restores it from m_f3SavedLocalBasePosition.
  /// </summary>
  Vector3 m_f3BasePosition;
  float m_fScrollingOffset;
  float m_fSwipeMovement = 0.0f;
  /// <summary>
  /// World-space width of the prefab's renderer bounds. It caps the spacing used to decide whether
  /// a released drag steps to the next thumbnail.
  /// </summary>
  float m_fMaxScrollingThresholdToNextThumbnail;

  Vector3 m_f3FirstInputPosition;
  Vector3 m_f3PreviousInputPosition;

  Transform m_rCachedTransform;
  /// <summary>
  /// Length of the local scale's x part, which converts spacing in gallery-local units into offset
  /// units in the parent's space.
  /// </summary>
  float m_fCachedScaledRightMagnitude;

  float m_fSavedThumbnailSpacing;
  Vector3 m_f3SavedLocalBasePosition;

  Vector3 m_f3ZoomModeWorldPosition;
  Quaternion m_oSavedLocalRotation;
  Quaternion m_oZoomModeWorldRotation;

  GameObject m_rGalleryBackground;
  GameObject m_rGalleryBackgroundPrefab;
  #endregion

  #region Properties

  public float flippingDuration {
    get { return m_fFlippingDuration; }
  }

  public float zoomingDuration {
    get { return m_fZoomingDuration; }
  }

  /// <summary>
  /// The gallery's own right axis expressed in its parent's space and normalised, so an offset
  /// along it can be added straight to localPosition. With no parent the world axis is used.
  /// </summary>
  Vector3 localRight {
    get {
      if (m_rCachedTransform.parent != null) {
        return m_rCachedTransform.parent.InverseTransformDirection(m_rCachedTransform.right).normalized;
      } else {
        return m_rCachedTransform.right;
      }
    }
  }
  #endregion

  /// <summary>
  /// Reassigns photoList to the Config table for the chosen type; Awake has to call it after config
  /// is set and before the count is read.
  /// </summary>
  void GetUnlockablesByType() {
    switch (unlockableType) {
      case UnlockableTypes.types.Sheep:
        photoList = config.unlockedSheep;
        break;
      case UnlockableTypes.types.Wolf:
        photoList = config.unlockedWolfs;
        break;
      case UnlockableTypes.types.Shaver:
        photoList = config.unlockedShaver;
        break;
      case UnlockableTypes.types.Ammo:
        photoList = config.unlockedAmmo;
        break;
    }
  }

  public void Awake () {
    generatedItems = new List<GameObject>();
    // LoadSettings is called on the component before it is stored, so the tables read below are
    // filled first.
    GameObject.Find("CameraStore").GetComponent<Config>().LoadSettings();
    config = GameObject.Find("CameraStore").GetComponent<Config>();
    GetUnlockablesByType();
    if (ms_oZoomedThumbnailMaterial == null) {
      ms_oZoomedThumbnailMaterial = Resources.Load(mc_oZoomMaterialPath, typeof(Material)) as Material;
    }

    m_rCachedTransform = transform;

    m_f3BasePosition = m_rCachedTransform.localPosition;
    // With localScale (2, 1, 1) this gives 2, so a spacing of 0.35 becomes 0.7 offset units per
    // thumbnail.
    m_fCachedScaledRightMagnitude = Vector3.Scale(m_rCachedTransform.localScale, Vector3.right).magnitude;

    // Added at runtime and hooked to EndOfRecenteringEffect, so the gallery's offset is read back
    // from its position when each recentering ends.
    m_rUIEffectRecentring = gameObject.AddComponent<UIEffectTransformRelativeCoords>();
    m_rUIEffectRecentring.Init();
    m_rUIEffectRecentring.effectEndedDelegate += EndOfRecenteringEffect;

    m_iThumbnailCount = photoList.Count;
    m_rThumbnails = new List<UniflowThumbnail>();
    generatedItems.Clear();
    
    // Indices start at 0, as m_rThumbnails and the scroll offsets count them, so the first
    // thumbnail sits at the base position.
    int cont_pos=0;
    foreach(DictionaryEntry dit in photoList) {
      AddThumbnailToGallery(m_rThumbnailPrefab, cont_pos, dit);
      cont_pos++;
    }

    // Reads the prefab asset's renderer bounds, not those of a placed thumbnail.
    m_fMaxScrollingThresholdToNextThumbnail = m_rThumbnailPrefab.renderer.bounds.size.x;

  }
	
	/// <summary>
	/// Places the gallery so the start thumbnail sits at the base position and snaps every other
	/// thumbnail to its side pose at once (force flag true). For start index 0 the left range is
	/// (0, -1), which is empty.
	/// </summary>
	public virtual void Start () {
    m_f3PreviousInputPosition = Input.mousePosition;
    m_iSelectedThumbnailIndex = m_iSelectedThumbnailAtStart;

    m_fScrollingOffset = ThumbnailIndex2ScrollingOffset(m_iSelectedThumbnailIndex);
    UpdateUnselectedThumbnails(0, m_iSelectedThumbnailIndex - 1, UniflowThumbnail.EThumbnailFlippingAnimation.Left, true);
    UpdateUnselectedThumbnails(m_iSelectedThumbnailIndex + 1, m_iThumbnailCount - 1, UniflowThumbnail.EThumbnailFlippingAnimation.Right, true);
    UpdateSelectedThumb(m_iSelectedThumbnailIndex, true);

    m_rCachedTransform.localPosition = CurrentGalleryLocalPosition();
	}

  void LateUpdate () {
    // Both stay zero when there is no press, so ManageInputScrolling gets zero movement and only
    // resets its drag state.
    Vector3 f3UserRawInputPosition = Vector3.zero;
    Vector3 f3UserRawInputMovement = Vector3.zero;
    // The touch branch reads only the first touch; every other platform falls through to the left
    // mouse button.
    switch (Application.platform) {
      case RuntimePlatform.PS3:
      case RuntimePlatform.WiiPlayer:
      case RuntimePlatform.XBOX360:
        Debug.LogWarning("/!\\ !!! Uniflow Gallery: consoles are not supported !!! /!\\");
        break;
      case RuntimePlatform.Android:
      case RuntimePlatform.IPhonePlayer:
        if (Input.touchCount > 0) {
          var oTouch = Input.touches[0];

          // On the first touched frame the previous position is set to the touch itself, so that
          // frame's movement is zero and does not jump from an old touch point.
          if (!m_bUserInput) {
            m_f3PreviousInputPosition.x = oTouch.position.x;
            m_f3PreviousInputPosition.y = oTouch.position.y;
            m_f3PreviousInputPosition.z = 0.0f;

            m_f3FirstInputPosition = m_f3PreviousInputPosition;
          }

          m_bUserInput = true;

          f3UserRawInputPosition.x = oTouch.position.x;
          f3UserRawInputPosition.y = oTouch.position.y;
          
          f3UserRawInputMovement = f3UserRawInputPosition - m_f3PreviousInputPosition;

          m_f3PreviousInputPosition = f3UserRawInputPosition;
        } else {
          m_bUserInput = false;
        }
        break;
      default:
        if (Input.GetMouseButton(0)) {
          if (!m_bUserInput) {
            m_f3FirstInputPosition = Input.mousePosition;
          }

          m_bUserInput = true;
          f3UserRawInputPosition = Input.mousePosition;
          
          f3UserRawInputMovement = f3UserRawInputPosition - m_f3PreviousInputPosition;
        } else {
          m_bUserInput = false;
        }

        // Stored every frame, pressed or not, so the first pressed frame's movement is measured
        // from the previous frame's mouse position.
        m_f3PreviousInputPosition = Input.mousePosition;
        break;
    }

    // Input, then offset change, then reading the selection back from the moved transform:
    // UpdateGallery must run after ScrollGallery so the index follows this frame's position.
    var fScrollingMovement = ManageInputScrolling(f3UserRawInputPosition, f3UserRawInputMovement, m_bUserInput);

    ScrollGallery(fScrollingMovement);
    UpdateGallery();
  }

  public void HideButton(GameObject unlocked, string key){
    // Looks up the child by "button" plus the item key, which only matches after DoItemDetails has
    // renamed the child.
    unlocked.transform.FindChild("button"+key).renderer.enabled = false;
  }

  /// <summary>
  /// Fills one thumbnail from a Hashtable entry. The key is the item's name and the value is a
  /// string that config.makeArrayFromString splits into fields; which field is which depends on the
  /// type.
  /// </summary>
  private void DoItemDetails(DictionaryEntry details, GameObject finalObject, UnlockableTypes.types unlockableType) {
    string[] strDetails = config.makeArrayFromString(details.Value.ToString());

    Transform objectButton = finalObject.transform.FindChild("button");
    // The rename must come before HideButton, which finds the child by the new name.
    objectButton.name = objectButton.name + details.Key.ToString();
    // Field 0 equal to "1" hides the button.
    if (strDetails[0] == "1") {
      HideButton(finalObject, details.Key.ToString());
    }
    string texStringToLoad = string.Empty;
    // Sheep and Wolf take the background name from field 5, other types from field 4. The name is
    // matched against each texture's name, and the main texture becomes null when no texture
    // matches.
    if (unlockableType == UnlockableTypes.types.Sheep || unlockableType == UnlockableTypes.types.Wolf) {
      texStringToLoad = strDetails[5];
    } else {
      texStringToLoad = strDetails[4];
    }

    Texture background = null;
    foreach(var tx in backgroundImgs) {
      if(tx.name == texStringToLoad) {
        background = tx;
        break;
      }
    }
    finalObject.renderer.material.mainTexture = background;
    
    finalObject.name = details.Key.ToString();
    switch (unlockableType) {
      case UnlockableTypes.types.Sheep:
        HideObjectItems(unlockableType, finalObject);
        // Set Name
        nameText = finalObject.transform.FindChild("ItemName").GetComponent<TextMesh>();
        nameText.text = details.Key.ToString();
        // Set Wool
        woolText = finalObject.transform.FindChild("ItemWool").GetComponent<TextMesh>();
        woolText.text = "+ "+strDetails[2];        
        // Set Price
        priceText = finalObject.transform.FindChild("ItemPrice").GetComponent<TextMesh>();
        priceText.text = " "+strDetails[1];
        
      break;
      case UnlockableTypes.types.Wolf:
        HideObjectItems(unlockableType, finalObject);
        // Set Name
        nameText = finalObject.transform.FindChild("ItemName").GetComponent<TextMesh>();
        nameText.text = details.Key.ToString();
        // Set Price
        priceText = finalObject.transform.FindChild("ItemPrice").GetComponent<TextMesh>();
        priceText.text = " "+strDetails[1];
        // Set Shaves
        shavesText = finalObject.transform.FindChild("ItemShot").GetComponent<TextMesh>();
        shavesText.text = " "+strDetails[3];
        // Set Wool
        woolText = finalObject.transform.FindChild("ItemWool").GetComponent<TextMesh>();
        woolText.text = "+ "+strDetails[4];        

        break;
      case UnlockableTypes.types.Ammo:
        HideObjectItems(unlockableType, finalObject);
        // Set Name
        nameText = finalObject.transform.FindChild("ItemName").GetComponent<TextMesh>();
        nameText.text = details.Key.ToString();
        // Set Price
        priceText = finalObject.transform.FindChild("ItemPrice").GetComponent<TextMesh>();
        priceText.text = " "+strDetails[1];
        // Set Shaves
        shavesText = finalObject.transform.FindChild("ItemPoints").GetComponent<TextMesh>();
        shavesText.text = "Reduces Shots \n by: "+strDetails[2];
        finalObject.transform.FindChild("ItemWool").renderer.enabled = false;
        
        break;

      case UnlockableTypes.types.Shaver:
        HideObjectItems(unlockableType, finalObject);
        // Set Name
        nameText = finalObject.transform.FindChild("ItemName").GetComponent<TextMesh>();
        nameText.text = details.Key.ToString();
        // Set Price
        priceText = finalObject.transform.FindChild("ItemPrice").GetComponent<TextMesh>();
        priceText.text = " "+strDetails[1];
        // Set Shaves
        shavesText = finalObject.transform.FindChild("ItemPoints").GetComponent<TextMesh>();
        // Parsed with the invariant culture so a "." decimal point works under any locale; for
        // example "0.25" shows as 25.
        shavesText.text = " % More Wool: "+(float.Parse(strDetails[2], System.Globalization.CultureInfo.InvariantCulture)*100);
        finalObject.transform.FindChild("ItemWool").renderer.enabled = false;

        break;
    }
  }

  /// <summary>
  /// Turns each icon and label renderer on or off so a card only shows the rows its type uses.
  /// Every child looked up here must exist on the prefab, or the lookup chain throws.
  /// </summary>
  void HideObjectItems(UnlockableTypes.types itemType, GameObject obj) {
    TextMesh separatorShot = obj.transform.FindChild("Separator_shot").GetComponent<TextMesh>();
    GameObject shotsIcon = obj.transform.FindChild("ShotsIcon").gameObject;
    TextMesh itemShot = obj.transform.FindChild("ItemShot").GetComponent<TextMesh>();
    GameObject itemIcon = obj.transform.FindChild("StoreLivesIcon").gameObject;
    GameObject woolIcon = obj.transform.FindChild("WoolIcon").gameObject;
    TextMesh separatorWool = obj.transform.Find("Separator").GetComponent<TextMesh>();
    TextMesh itemPoints = obj.transform.Find("ItemPoints").GetComponent<TextMesh>();
    if(itemType == UnlockableTypes.types.Sheep) {
      separatorShot.renderer.enabled = false;
      shotsIcon.renderer.enabled = false;
      itemShot.renderer.enabled = false;
      itemIcon.renderer.enabled = false;
      woolIcon.renderer.enabled = true;
      separatorWool.renderer.enabled = true;
      itemPoints.renderer.enabled = false;
    } else if(itemType == UnlockableTypes.types.Wolf) {
      separatorShot.renderer.enabled = true;
      shotsIcon.renderer.enabled = true;
      itemShot.renderer.enabled = true;
      itemIcon.renderer.enabled = true;
      woolIcon.renderer.enabled = false;
      separatorWool.renderer.enabled = true;
      itemPoints.renderer.enabled = false;
    } else if (itemType == UnlockableTypes.types.Shaver) {
      separatorShot.renderer.enabled = false;
      shotsIcon.renderer.enabled = false;
      itemShot.renderer.enabled = false;
      itemIcon.renderer.enabled = false;
      woolIcon.renderer.enabled = false;
      separatorWool.renderer.enabled = false;
      itemPoints.renderer.enabled = true;
    } else if (itemType == UnlockableTypes.types.Ammo) {
      separatorShot.renderer.enabled = false;
      shotsIcon.renderer.enabled = false;
      itemShot.renderer.enabled = false;
      itemIcon.renderer.enabled = false;
      woolIcon.renderer.enabled = false;
      separatorWool.renderer.enabled = false;
      itemPoints.renderer.enabled = true;
    }
  }

  /// <summary>
  /// Makes one thumbnail from the prefab, fills its labels, and parents it to the gallery at the
  /// position for its index. It then registers it; the index must equal the list's current count,
  /// since thumbnails are looked up by list position.
  /// </summary>
  public GameObject AddThumbnailToGallery(GameObject a_rThumbnailPrefab, int a_iIndex, DictionaryEntry details) {
    GameObject oThumbnail = Instantiate(a_rThumbnailPrefab, Vector3.zero, Quaternion.identity) as GameObject;
    DoItemDetails(details, oThumbnail, unlockableType);
    var oUniflowThumbComponent = oThumbnail.GetComponent<UniflowThumbnail>();
    if (oUniflowThumbComponent == null) {
      oUniflowThumbComponent = oThumbnail.AddComponent<UniflowThumbnail>();
    }

    oThumbnail.transform.parent = m_rCachedTransform;

    // Only x is multiplied by the ratio; for example ratio 1.5 on a prefab scale of (1, 1, 1)
    // gives (1.5, 1, 1).
    var f3ThumbScale = new Vector3(m_fThumbnailRatio, 1.0f, 1.0f);
    oThumbnail.transform.localScale = Vector3.Scale(f3ThumbScale, a_rThumbnailPrefab.transform.localScale);
    oThumbnail.transform.localPosition = ThumbnailLocalPositionFromIndex(a_iIndex);
    // The prefab's world rotation is used as the local rotation under the gallery.
    oThumbnail.transform.localRotation = a_rThumbnailPrefab.transform.rotation;

    oUniflowThumbComponent.Init(this, a_iIndex);
      
    m_rThumbnails.Add(oUniflowThumbComponent);

    // A thumbnail added while the gallery is disabled or inactive is switched off too, so it does
    // not show or run on its own.
    if (!this.enabled || !gameObject.active) {
      oThumbnail.SetActiveRecursively(false);
    }

    return oThumbnail;
  }

  /// <summary>
  /// Both ends of the range are included, and start greater than end flips nothing. The force flag
  /// is passed on to Flip, which Start and zoom-out set to true to snap poses.
  /// </summary>
  void UpdateUnselectedThumbnails(int a_iStartIndex, int a_iEndIndex, UniflowThumbnail.EThumbnailFlippingAnimation a_eThumbnailAnimation, bool a_bForceEndOfAnimation) {
    for (int iUpdateThumbIdx = a_iStartIndex; iUpdateThumbIdx <= a_iEndIndex; iUpdateThumbIdx++) {
      UniflowThumbnail rThumbScript = m_rThumbnails[iUpdateThumbIdx];
      rThumbScript.Flip(a_eThumbnailAnimation, a_bForceEndOfAnimation);
      rThumbScript.selected = false;
    }
  }

  void UpdateSelectedThumb(int a_iThumbIndex, bool a_bForceEndOfAnimation) {
    UniflowThumbnail rThumbScript = m_rThumbnails[a_iThumbIndex];
    rThumbScript.selected = true;
  }

  /// <summary>
  /// Turns a screen-space drag into movement along the gallery's right axis in world units. It also
  /// updates the threshold, scrolling and swipe flags that ScrollGallery reads.
  /// </summary>
  float ManageInputScrolling(Vector3 a_f3RawInputPosition, Vector3 a_f3RawInputMovement, bool a_bUserInput) {
    float fScrollingMovement = 0.0f;

    m_bIsUserScrolling = false;
    if (a_bUserInput) {
      var oActiveCamera = Camera.mainCamera;
      var oPrevInputRay = oActiveCamera.ScreenPointToRay(a_f3RawInputPosition - a_f3RawInputMovement);
      var oInputRay = oActiveCamera.ScreenPointToRay(a_f3RawInputPosition);

      // Right crossed twice with the camera direction gives the camera direction minus its
      // component along right. The plane therefore contains the bar's axis and faces the camera as
      // much as it can.
      var f3TowardCamera = m_rCachedTransform.position - oActiveCamera.transform.position;
      var f3HorizontalBarFromCamera = Vector3.Cross(m_rCachedTransform.right, f3TowardCamera);
      var f3BarNormal = Vector3.Cross(m_rCachedTransform.right, f3HorizontalBarFromCamera);

      var oPlane = new Plane(f3BarNormal.normalized, m_rCachedTransform.position);

      float fEnterRaycast, fEnterRaycastMovement;
      // Both the previous and current screen points must hit the plane; a ray parallel to it or
      // behind the camera gives no movement this frame.
      if (oPlane.Raycast(oPrevInputRay, out fEnterRaycast) && oPlane.Raycast(oInputRay, out fEnterRaycastMovement)) {
        if (!m_bUserScrolledEnough) {
          m_bUserScrolledEnough = Vector3.Distance(m_f3FirstInputPosition, a_f3RawInputPosition) >= m_fScrollingThreshold;
          m_iIndexScrollingStartedOn = m_iSelectedThumbnailIndex;
        }

        var f3PrevPosition = oPrevInputRay.origin + oPrevInputRay.direction * fEnterRaycast;
        var f3InputPosition = oInputRay.origin + oInputRay.direction * fEnterRaycastMovement;

        var f3TowardInput = f3InputPosition - m_rCachedTransform.position;
        // The input point is projected onto the bar line. Its distance to that projection is
        // compared with the half-size, so only drags inside the band scroll.
        var f3ProjectedPositionOnBar = m_rCachedTransform.position + Vector3.Project(f3TowardInput, m_rCachedTransform.right);
        var fDistanceToBar = Vector3.Distance(f3ProjectedPositionOnBar, f3InputPosition);
        if (fDistanceToBar <= m_fPlaneColliderHalfSize) {
          var f3MovementOnBar = f3InputPosition - f3PrevPosition;
          // A dot product with the right axis keeps only the part along the bar, so dragging
          // across it adds nothing.
          fScrollingMovement = Vector3.Dot(f3MovementOnBar, m_rCachedTransform.right);
          m_bIsUserScrolling = m_bUserScrolledEnough;

          // Speed uses raw screen pixels: 5 pixels in a 1/60 s frame is 300 px/s, which is at
          // least 175, so the swipe is held as world movement per second.
          var fSwipeSpeed = a_f3RawInputMovement.magnitude / Time.deltaTime;
          if (fSwipeSpeed >= m_fMinDistanceToSwipe) {
            m_bIsUserSwipePending = true;
            m_fSwipeMovement = fScrollingMovement / Time.deltaTime;
          } else if(fSwipeSpeed >= m_fSwipeLowPassFilter) {
            m_bIsUserSwipePending = false;
          }
        }
      }

    } else {
      // Releasing the press resets the threshold so the next press needs a fresh 7-pixel drag
      // before it counts as scrolling.
      m_bUserScrolledEnough = false;
    }

    return fScrollingMovement;
  }

  /// <summary>
  /// While dragging, the movement is added to the offset and the gallery follows. On the frames
  /// after release, a pending swipe or pending recenter is turned into a recentering animation
  /// toward one chosen thumbnail.
  /// </summary>
  public void ScrollGallery(float a_fScrollingMovement) {
    if (m_bCanScroll) {
      if (m_bIsUserScrolling) {
        if (m_rUIEffectRecentring.isPlaying) {
          StopRecentering();
        }

        m_fScrollingOffset += a_fScrollingMovement;

        if (m_bZoomMode) {
          // In zoom mode the offset is held between the last thumbnail's offset and 0, so the
          // full-screen thumbnails cannot scroll past either end.
          m_fScrollingOffset = Mathf.Clamp(m_fScrollingOffset, ThumbnailIndex2ScrollingOffset(m_iThumbnailCount - 1), 0.0f);
        }

        var f3CurrentGalleryPosition = CurrentGalleryLocalPosition();

        var f3Offset = f3CurrentGalleryPosition - m_f3BasePosition;
        m_rCachedTransform.localPosition = f3CurrentGalleryPosition;

        // Keeps the effect's target equal to where the user has dragged the gallery.
        m_rUIEffectRecentring.finalPositionOffset = f3Offset;
        m_bIsRecenteringPending = true;
      } else if(m_bIsRecenteringPending || m_bIsUserSwipePending) {
        var iNewIndex = m_iSelectedThumbnailIndex;
        if (m_bIsUserSwipePending) {
          // In zoom mode a swipe moves at most one thumbnail. The code steps only if the gallery
          // is already centred or lies on the far side of the target from the swipe. For example,
          // swiping at -2 units/s, index 3 becomes 4.
          if (m_bZoomMode) {
            var fDuration = m_fRecenteringDuration;

            var fCurrentOffsetToCenter = CurrentScrolling();
            var fTargetOffsetToCenter = ThumbnailIndex2ScrollingOffset(iNewIndex);
            var fOffsetDiff = fTargetOffsetToCenter - fCurrentOffsetToCenter;

            int iSignEquality = (int)Mathf.Sign(fOffsetDiff);
            int iSwipeSign = (int)Mathf.Sign(m_fSwipeMovement);
            if (fOffsetDiff == 0.0f || iSignEquality != iSwipeSign) {
              iNewIndex -= iSwipeSign;
              iNewIndex = Mathf.Clamp(iNewIndex, 0, m_iThumbnailCount - 1);

              fTargetOffsetToCenter = ThumbnailIndex2ScrollingOffset(iNewIndex);
              var fNewOffsetDiff = fTargetOffsetToCenter - fCurrentOffsetToCenter;
              if (fNewOffsetDiff != 0.0f) {
                // Duration is the time the swipe's speed would take to cover the remaining
                // distance, capped at the normal 0.25 s. For example 0.1 units at 2 units/s gives
                // 0.05 s.
                var fNewDistanceSwiped = Mathf.Abs(fNewOffsetDiff / m_fSwipeMovement);
                fDuration = Mathf.Min(fNewDistanceSwiped, fDuration);               
              }
            }

            StartRecentering(iNewIndex, fDuration, gkInterpolate.EaseType.EaseOutSine);
          } else {
           
            // Outside zoom the swipe carries on: -4 units/s times 0.25 times 0.2 adds -0.2 to the
            // current offset, and the thumbnail nearest that offset becomes the target.
            var fMovement = m_fSwipeMovement * m_fRecenteringDuration * m_fSwipeScrollingFactor;
            var fNewGalleryScrolling = CurrentScrolling() + fMovement;
            iNewIndex = ScrollingOffset2ThumbnailIndex(fNewGalleryScrolling);

            StartRecentering(iNewIndex);
          }

          m_bIsUserSwipePending = false;
          m_fSwipeMovement = 0.0f;
        } else {
          // Without a swipe the gallery snaps to the selected thumbnail. It steps one further when
          // the drag has passed at least half the spacing beyond it and the direction agrees with
          // how the selection already moved.
          var fThumbSpacingMagnitude = m_fCachedScaledRightMagnitude * m_fThumbnailSpacing;
        
          var fCurrentOffsetToCenter = CurrentScrolling();
          var fTargetOffsetToCenter = ThumbnailIndex2ScrollingOffset(m_iSelectedThumbnailIndex);
          var fOffsetDiff = fTargetOffsetToCenter - fCurrentOffsetToCenter;

          int iSignEquality = (int)Mathf.Sign(fOffsetDiff);
          int iMovement = m_iSelectedThumbnailIndex - m_iIndexScrollingStartedOn;
          int iMovementSign = (int)Mathf.Sign(iMovement);

          // The spacing is capped at the prefab's width before halving, so wide gaps still step
          // after half a thumbnail's width.
          if (fThumbSpacingMagnitude > m_fMaxScrollingThresholdToNextThumbnail) {
            fThumbSpacingMagnitude = m_fMaxScrollingThresholdToNextThumbnail;
          }

          fThumbSpacingMagnitude *= 0.5f;

          if (fOffsetDiff != 0.0f && Mathf.Abs(fOffsetDiff) >= fThumbSpacingMagnitude) {
            // If the selection did not change during the drag, any direction is accepted;
            // otherwise only a step that continues the same direction is taken.
            if (iMovement == 0 || iSignEquality == iMovementSign) {
              iNewIndex += iSignEquality;
              iNewIndex = Mathf.Clamp(iNewIndex, 0, m_iThumbnailCount - 1);
            } 
          }

          StartRecentering(iNewIndex);
        }
      }
    }
  }

  /// <summary>
  /// Reads the selected index back from the transform's actual position, so both drags and
  /// animations update it. When it changes, the new thumbnail is selected and each one passed is
  /// flipped to the side it moved to.
  /// </summary>
  void UpdateGallery() {
    int iPrevIndex = m_iSelectedThumbnailIndex;
    float fCurrentScrolling = CurrentScrolling();
    m_iSelectedThumbnailIndex = ScrollingOffset2ThumbnailIndex(fCurrentScrolling);

    if (m_iSelectedThumbnailIndex != iPrevIndex) {
      UpdateSelectedThumb(m_iSelectedThumbnailIndex, false);

      if (iPrevIndex < m_iSelectedThumbnailIndex) {
        // Moving from 1 to 3 flips thumbnails 1 and 2 to the left; moving from 3 to 1 flips 2 and
        // 3 to the right.
        UpdateUnselectedThumbnails(iPrevIndex, m_iSelectedThumbnailIndex - 1, UniflowThumbnail.EThumbnailFlippingAnimation.Left, false);
      } else {
        UpdateUnselectedThumbnails(m_iSelectedThumbnailIndex + 1, iPrevIndex, UniflowThumbnail.EThumbnailFlippingAnimation.Right, false);
      }

      if (m_dOnSelectedThumbUpdateHandler != null) {
        m_dOnSelectedThumbUpdateHandler(this, m_rThumbnails[iPrevIndex], m_rThumbnails[m_iSelectedThumbnailIndex]);
      }
    }
  }

  /// <summary>
  /// Toggles zoom on the selected thumbnail. It only acts when the user is not dragging, no
  /// recentering is running, and the press has not passed the scroll threshold; ShouldZoom must
  /// also agree.
  /// </summary>
  public void SetupThumbnailZoom() {
    var bZoom = false;
    if (!m_bIsUserScrolling && !m_rUIEffectRecentring.isPlaying && !m_bUserScrolledEnough) {
      bZoom = ShouldZoom();
    }

    if (bZoom) {
      if (m_rUIEffectRecentring.isPlaying) {
        StopRecentering();
      }

      m_bIsUserSwipePending = false;

      var oThumbScript = m_rThumbnails[m_iSelectedThumbnailIndex];
      if (!m_bZoomMode) {
        m_bZoomMode = true;
        // Scrolling stays off while the zoom-in effect plays; PostZoomInSetup turns it back on.
        m_bCanScroll = false;

        var oActiveCamera = Camera.mainCamera;

        var fThumbnailScaledHeight = m_rThumbnailPrefab.renderer.bounds.extents.y * m_rCachedTransform.localScale.y;
        var fThumbnailScaledWidth = m_rThumbnailPrefab.renderer.bounds.extents.x * m_fThumbnailRatio * m_rCachedTransform.localScale.x;
        var fZoomModeDistanceToCamera = 0.0f;
        // If the camera's aspect is no wider than the thumbnail's, width sets the distance;
        // otherwise height does. Each util call gets a half-extent scaled by the gallery's scale.
        if (oActiveCamera.aspect <= m_fThumbnailRatio * m_rCachedTransform.localScale.x) {
          fZoomModeDistanceToCamera = UniflowUtils.DistanceToCameraFromFrustumWidth(oActiveCamera, fThumbnailScaledWidth);
        } else {
          fZoomModeDistanceToCamera = UniflowUtils.DistanceToCameraFromFrustumHeight(oActiveCamera, fThumbnailScaledHeight);
        }

        m_f3ZoomModeWorldPosition = oActiveCamera.transform.position + oActiveCamera.transform.forward * fZoomModeDistanceToCamera;
        // The target rotation is the camera's rotation turned half a turn about the camera's up
        // axis.
        m_oZoomModeWorldRotation = Quaternion.AngleAxis(180.0f, oActiveCamera.transform.up) * oActiveCamera.transform.rotation;
        
        oThumbScript.ZoomIn(m_f3ZoomModeWorldPosition, m_oZoomModeWorldRotation);

        if (m_dOnThumbZoomInEffectStartHandler != null) {
          m_dOnThumbZoomInEffectStartHandler(this, oThumbScript);
        }
      } else { // Zoom Out
        m_bZoomMode = false;
        // Scrolling is also off during zoom-out and comes back only in PostZoomOutSetup.
        m_bCanScroll = false;

        // Restores the base position and spacing saved by PostZoomInSetup, then moves every
        // thumbnail back to its normal slot before the gallery is repositioned.
        m_f3BasePosition = m_f3SavedLocalBasePosition;
        m_fThumbnailSpacing = m_fSavedThumbnailSpacing;
        m_fScrollingOffset = ThumbnailIndex2ScrollingOffset(m_iSelectedThumbnailIndex);
        
        for (int iThumbIdx = 0; iThumbIdx < m_iThumbnailCount; iThumbIdx++) {
          var oThumbScr = m_rThumbnails[iThumbIdx];
          oThumbScr.Replace(ThumbnailLocalPositionFromIndex(iThumbIdx));
          oThumbScr.isZoomed = false;
        }

        UpdateUnselectedThumbnails(0, m_iSelectedThumbnailIndex - 1, UniflowThumbnail.EThumbnailFlippingAnimation.Left, true);
        UpdateUnselectedThumbnails(m_iSelectedThumbnailIndex + 1, m_iThumbnailCount - 1, UniflowThumbnail.EThumbnailFlippingAnimation.Right, true);
        UpdateSelectedThumb(m_iSelectedThumbnailIndex, true);

        m_rCachedTransform.localRotation = m_oSavedLocalRotation;
        m_rCachedTransform.localPosition = CurrentGalleryLocalPosition();

        // The recentering effect is given the restored start pose and target, so the next snap
        // starts from the un-zoomed layout.
        m_rUIEffectRecentring.startPosition = m_f3BasePosition;
        m_rUIEffectRecentring.startRotation = m_rCachedTransform.localRotation;
        m_rUIEffectRecentring.finalPositionOffset = m_fScrollingOffset * localRight;

        oThumbScript.ZoomOut(m_f3ZoomModeWorldPosition, m_oZoomModeWorldRotation);

        if (m_dOnThumbZoomOutEffectStartHandler != null) {
          m_dOnThumbZoomOutEffectStartHandler(this, oThumbScript);
        }
      }
    }
  }

  /// <summary>
  /// Runs after the zoom-in effect. It moves and turns the gallery so the selected thumbnail's slot
  /// matches where the thumbnail already sits, then respaces every thumbnail to zoom size and lets
  /// scrolling resume.
  /// </summary>
  public void PostZoomInSetup() {
    if (m_bZoomMode) {
      var oActiveCamera = Camera.mainCamera;
      var oThumbScript = m_rThumbnails[m_iSelectedThumbnailIndex];
      var oThumbTransform = oThumbScript.transform;

      // The thumbnail is detached first so moving and turning the gallery below does not carry it
      // away from its zoomed pose; it is reattached afterwards.
      oThumbTransform.parent = null;

      m_f3SavedLocalBasePosition = m_f3BasePosition;
      m_oSavedLocalRotation = m_rCachedTransform.localRotation;

      // The world gap between the zoom point and the thumbnail's slot is turned into a
      // parent-space direction and added to the base position.
      var f3ThumbPositionToMove = m_f3ZoomModeWorldPosition - ThumbnailWorldPositionFromIndex(m_iSelectedThumbnailIndex);
      if (m_rCachedTransform.parent != null) {
        m_f3BasePosition += m_rCachedTransform.parent.InverseTransformDirection(f3ThumbPositionToMove);
      } else {
        m_f3BasePosition += f3ThumbPositionToMove;
      }

      m_rCachedTransform.localRotation = Quaternion.AngleAxis(180.0f, oThumbTransform.up) * oThumbTransform.localRotation;
      m_rCachedTransform.localPosition = CurrentGalleryLocalPosition();

      oThumbTransform.parent = m_rCachedTransform;

      m_fSavedThumbnailSpacing = m_fThumbnailSpacing;

      // In the width-limited case thumbnails are placed edge to edge (full width times ratio).
      // Otherwise the spacing is the width of the view at the zoom distance divided by the scaled
      // right magnitude, so the next thumbnail starts just outside the screen.
      if (oActiveCamera.aspect <= m_fThumbnailRatio * m_rCachedTransform.localScale.x) {
        var fThumbHalfWidthScaledWithShaderRatio = m_rThumbnailPrefab.renderer.bounds.extents.x * m_fThumbnailRatio;
        m_fThumbnailSpacing = fThumbHalfWidthScaledWithShaderRatio * 2.0f + 0.0f;
      } else {
        var fTanHalfHFOV = Mathf.Tan(UniflowUtils.HorizontalFOV(oActiveCamera) * 0.5f);
        var fThumbHalfHeight = m_rThumbnailPrefab.renderer.bounds.extents.y * m_rCachedTransform.localScale.y;
        var fOppDistanceToCamera = UniflowUtils.DistanceToCameraFromFrustumHeight(oActiveCamera, fThumbHalfHeight);

        m_fThumbnailSpacing = (2.0f * fTanHalfHFOV * fOppDistanceToCamera) / m_fCachedScaledRightMagnitude;
      }

      // Spacing has changed, so the offset for the same index is recomputed before thumbnails and
      // gallery are moved.
      m_fScrollingOffset = ThumbnailIndex2ScrollingOffset(m_iSelectedThumbnailIndex);
      
      for (int iThumbIdx = 0; iThumbIdx < m_iThumbnailCount; iThumbIdx++) {
        var oThumbScr = m_rThumbnails[iThumbIdx];
        oThumbScr.Flip(UniflowThumbnail.EThumbnailFlippingAnimation.Zoom, true);
        oThumbScr.Replace(ThumbnailLocalPositionFromIndex(iThumbIdx));
        oThumbScr.isZoomed = true;
      }

      m_bCanScroll = true;
      m_rCachedTransform.localPosition = CurrentGalleryLocalPosition();

      m_rUIEffectRecentring.startPosition = m_f3BasePosition;
      m_rUIEffectRecentring.startRotation = m_rCachedTransform.localRotation;
      m_rUIEffectRecentring.finalPositionOffset = m_fScrollingOffset * localRight;

      if (m_dOnThumbZoomInEffectEndHandler != null) {
        m_dOnThumbZoomInEffectEndHandler(this, oThumbScript);
      }
    }
  }

  /// <summary>
  /// Runs after the zoom-out effect; it only re-enables scrolling and raises the zoom-out end
  /// event.
  /// </summary>
  public void PostZoomOutSetup() {
    m_bCanScroll = true;

    if (m_dOnThumbZoomOutEffectEndHandler != null) {
      m_dOnThumbZoomOutEffectEndHandler(this, m_rThumbnails[m_iSelectedThumbnailIndex]);
    }
  }

  void ToggleGalleryBackground(bool a_bEnable) {
    if (a_bEnable) {
      // The background is centred halfway between the first and last thumbnail: with 5 thumbnails
      // at spacing 0.35 the last is at x 1.4, so the centre is 0.7. It is moved 0.1 along z and
      // given a width of ratio times count.
      var f3LocalThumbPosition = ThumbnailLocalPositionFromIndex(m_iThumbnailCount - 1);

      var f3GalleryBackgroundLocalPosition = f3LocalThumbPosition * 0.5f;
      f3GalleryBackgroundLocalPosition.z += 0.1f;

      var f3GalleryBackgroundLocalScale = Vector3.one;
      f3GalleryBackgroundLocalScale.x = m_fThumbnailRatio * m_iThumbnailCount;
      
      m_rGalleryBackground.transform.localPosition = f3GalleryBackgroundLocalPosition;
      m_rGalleryBackground.transform.localScale = f3GalleryBackgroundLocalScale;

      m_rGalleryBackground.active = true;
    } else {
      m_rGalleryBackground.active = false;
    }
  }

  /// <summary>
  /// With no click handlers the zoomThumbnailOnClick flag decides. With handlers the flag is
  /// ignored and every handler is called, since the call comes before the &amp;&amp;, so all must
  /// return true.
  /// </summary>
  bool ShouldZoom() {
    var bZoom = zoomThumbnailOnClick;
    if (m_dOnThumbClickEventHandler != null) {
      bZoom = true;
      var oThumbnail = m_rThumbnails[m_iSelectedThumbnailIndex];
      foreach(OnThumbnailClickEvent iterThumbClickEvHandler in m_dOnThumbClickEventHandler.GetInvocationList()) {
        var bHandlerAllowsZoom = iterThumbClickEvHandler(this, oThumbnail);
        bZoom = bZoom && bHandlerAllowsZoom;
      }
    }

    return bZoom;
  }

  void StartRecentering(int a_iThumbnailIndex) {
    StartRecentering(a_iThumbnailIndex, m_fRecenteringDuration, gkInterpolate.EaseType.EaseOutCirc);
  }

  /// <summary>
  /// Does nothing if a recentering handler vetoes, but the pending flag is cleared either way so
  /// the same release is not tried again next frame.
  /// </summary>
  void StartRecentering(int a_iThumbnailIndex, float a_fRecenteringDuration, gkInterpolate.EaseType a_eEasing) {
    if (ShouldRecenter(a_iThumbnailIndex)) {
      if (m_rUIEffectRecentring.isPlaying) {
        // If a recentering is already running, the offset is first read from where the gallery is
        // now, so the new animation starts from there without a jump.
        m_fScrollingOffset = CurrentScrolling();
      }

      var fThumbScrollingOffset = ThumbnailIndex2ScrollingOffset(a_iThumbnailIndex);

      // The effect is paused and set to its end time with the current offset as its target. Then
      // it gets the new target, duration and easing and is restarted.
      m_rUIEffectRecentring.Pause();
      m_rUIEffectRecentring.time = m_rUIEffectRecentring.duration;

      m_rUIEffectRecentring.finalPositionOffset = m_fScrollingOffset * localRight;

      m_rUIEffectRecentring.time = m_rUIEffectRecentring.duration;
      m_rUIEffectRecentring.finalPositionOffset = fThumbScrollingOffset * localRight;
      m_rUIEffectRecentring.duration = a_fRecenteringDuration;
      m_rUIEffectRecentring.easing = a_eEasing;

      m_rUIEffectRecentring.Restart();

      if (m_dOnRecenteringEffectStartHandler != null) {
        m_dOnRecenteringEffectStartHandler(this, m_rThumbnails[m_iSelectedThumbnailIndex], m_rThumbnails[a_iThumbnailIndex]);
      }
    }

    m_bIsRecenteringPending = false;
  }

  /// <summary>
  /// Freezes the offset at the gallery's current position so the drag continues from there, and
  /// raises the recentering end event.
  /// </summary>
  void StopRecentering() {
    m_fScrollingOffset = CurrentScrolling();
    m_rUIEffectRecentring.Pause();

    m_bIsRecenteringPending = false;

    if (m_dOnRecenteringEffectEndHandler != null) {
      m_dOnRecenteringEffectEndHandler(this, m_rThumbnails[m_iSelectedThumbnailIndex]);
    }
  }

  /// <summary>
  /// Hooked to the effect's end in Awake; the offset is read back from the transform so later drags
  /// start from the snapped position.
  /// </summary>
  void EndOfRecenteringEffect(bool a_bEffectPlayedForward) {
    m_bIsRecenteringPending = false;
    m_fScrollingOffset = CurrentScrolling();

    if (m_dOnRecenteringEffectEndHandler != null) {
      m_dOnRecenteringEffectEndHandler(this, m_rThumbnails[m_iSelectedThumbnailIndex]);
    }
  }

  /// <summary>
  /// Calls every recentering handler with the current and target thumbnails, and any false result
  /// cancels.
  /// </summary>
  bool ShouldRecenter(int a_iThumbnailIndex) {
    var bRecenter = true;
    if (m_dOnRecenteringEventHandler != null) {
      var oThumbFrom = m_rThumbnails[m_iSelectedThumbnailIndex];
      var oThumbTo = m_rThumbnails[a_iThumbnailIndex];
      foreach (OnRecenteringEvent iterRecenterEvHandler in m_dOnRecenteringEventHandler.GetInvocationList()) {
        var bRecenterEvHandlerAllowsRecentering = iterRecenterEvHandler(this, oThumbFrom, oThumbTo);
        bRecenter = bRecenter && bRecenterEvHandlerAllowsRecentering;
      }
    }

    return bRecenter;
  }

  /// <summary>
  /// Fractional index of the current position: with spacing 0.35 and magnitude 1, offset -0.525
  /// gives 1.5.
  /// </summary>
  float CurrentThumbnailFloatIndex() {
    var fCurrentScrollingOffset = CurrentScrolling();
    var fOffsetToMove = -m_fThumbnailSpacing * m_fCachedScaledRightMagnitude;
    
    var fFloatIndex = fCurrentScrollingOffset / fOffsetToMove;
    return fFloatIndex;
  }

  Vector3 ThumbnailLocalPositionFromIndex(int a_iThumbnailIndex) {
    return a_iThumbnailIndex * m_fThumbnailSpacing * Vector3.right;
  }

  /// <summary>
  /// The thumbnail's slot in world space, found by running its local position through the gallery's
  /// full transform.
  /// </summary>
  Vector3 ThumbnailWorldPositionFromIndex(int a_iThumbnailIndex) {
    return m_rCachedTransform.localToWorldMatrix.MultiplyPoint(ThumbnailLocalPositionFromIndex(a_iThumbnailIndex));
  }

  /// <summary>
  /// Inverse of CurrentScrolling: the base position plus the offset along the gallery's right axis.
  /// </summary>
  Vector3 CurrentGalleryLocalPosition() {
    var f3Offset = localRight * m_fScrollingOffset;
    return m_f3BasePosition + f3Offset;
  }

  /// <summary>
  /// Rounds to the nearest thumbnail by adding half a spacing before flooring, then clamps to the
  /// list. With spacing 0.35: -0.5 becomes -0.675, /-0.35 = 1.93, giving 1; -0.53 gives 2.01,
  /// giving 2. Offsets of 0 or more give 0.
  /// </summary>
  int ScrollingOffset2ThumbnailIndex(float a_fScrollingOffset) {
    if (a_fScrollingOffset < 0.0f) {
      float fOffsetToMove = -m_fThumbnailSpacing * m_fCachedScaledRightMagnitude;
      float fOffsetToMoveWithPadding = a_fScrollingOffset + fOffsetToMove * 0.5f;

      int iNewIndex = Mathf.FloorToInt(fOffsetToMoveWithPadding / fOffsetToMove);
      int iClampedNewIndex = Mathf.Clamp(iNewIndex, 0, m_iThumbnailCount - 1);
      return iClampedNewIndex;
    } else {
      int iNewIndex = 0;
      return iNewIndex;
    }
  }

  /// <summary>
  /// Offset that puts thumbnail i at the base position: i = 2 with spacing 0.35 and magnitude 1
  /// gives -0.7.
  /// </summary>
  float ThumbnailIndex2ScrollingOffset(int a_iThumbnailIndex) {
    return -a_iThumbnailIndex * m_fThumbnailSpacing * m_fCachedScaledRightMagnitude;
  }

  /// <summary>
  /// Measures the gallery's displacement from its base along localRight and clamps it to 0 or
  /// below, so being pushed past thumbnail 0 still reads as index 0.
  /// </summary>
  float CurrentScrolling() {
    var f3OffsetToBase = m_rCachedTransform.localPosition - m_f3BasePosition;
    var fCurrentScrolling = Mathf.Clamp(Vector3.Dot(localRight, f3OffsetToBase), float.NegativeInfinity, 0);
    return fCurrentScrolling;
  }

  /// <summary>
  /// Editor aid. It draws the edges of the input band in green, 5 units along the bar either way,
  /// and a red box of thumbnail proportions at the gallery origin; it needs a main camera in the
  /// scene.
  /// </summary>
  void OnDrawGizmos() {
    var oActiveCamera = Camera.mainCamera;
    var f3BasePosition = transform.position;
    var f3Right = transform.right;

    var f3TowardCamera = f3BasePosition - oActiveCamera.transform.position;
    var f3ClosestPointToCenter = f3BasePosition + Vector3.Project(-f3TowardCamera, f3Right);

    // This normal lies across the bar, unlike the plane normal in ManageInputScrolling, so the two
    // lines are offset sideways from the bar by the half-size.
    var f3BarNormal = Vector3.Cross(f3Right, f3TowardCamera);
    f3BarNormal = f3BarNormal.normalized;
    
    var f3TopOnBar = f3ClosestPointToCenter + m_fPlaneColliderHalfSize * f3BarNormal;
    var f3BottomOnBar = f3ClosestPointToCenter - m_fPlaneColliderHalfSize * f3BarNormal;

    Gizmos.color = Color.green;
    Gizmos.DrawLine(f3BottomOnBar - 5.0f * f3Right, f3BottomOnBar + 5.0f * f3Right);
    Gizmos.DrawLine(f3TopOnBar - 5.0f * f3Right, f3TopOnBar + 5.0f * f3Right);

    var f3BoxSize = transform.localScale;
    f3BoxSize.x *= m_fThumbnailRatio;
    f3BoxSize.y *= 1.0f;
    f3BoxSize.z *= 0.1f;
    
    Gizmos.matrix = transform.localToWorldMatrix;
    Gizmos.color = Color.red;
    Gizmos.DrawWireCube(Vector3.zero, f3BoxSize);
  }
}
