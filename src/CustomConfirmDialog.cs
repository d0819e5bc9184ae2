/*
 * Shows a modal purchase dialog over the store screen and puts the store back when it closes.
 * DoConfirmMenu stores the item's text values in fields, activates DialogBox, picks its background
 * texture, fills its TextMesh children, and hides the store menu and the open gallery.
 * HideConfirmMenu later reads the same fields to decide how to close. Store objects are looked up
 * by name once in Start, and the gallery hidden on open is remembered so that the same one comes
 * back on close. In display mode the OK button is hidden and Cancel is shifted left; it is shifted
 * back when the dialog closes.
 */
using UnityEngine;
using System.Collections;


public class CustomConfirmDialog : MonoBehaviour {
	private Texture ModalBg;
	private GameObject DialogBox;
	private GameObject MenuBar;
	private GameObject menuSheep;
	private GameObject menuWolf;
	private GameObject menuAmmo;
	private GameObject menuShaver;

	private GameObject sheepList;
	private GameObject wolfList;
	private GameObject ammoList;
	private GameObject shaverList;
	
	/// <summary>
	/// Textures swapped onto CharUnlockedText after a confirm: characterUnlocked for Sheep and Wolf
	/// items, itemUpgraded for any other type.
	/// </summary>
	public Texture characterUnlocked;
	public Texture itemUpgraded;
	

	private GameObject btnBack;
    /// <summary>
    /// Values passed to DoConfirmMenu, kept so that FillData, ShowFields and the close path all
    /// read the same item.
    /// </summary>
    private string _name;
    private string _price;
    private string _points;
    private string _modifier3;
    private string _modifier4;
    private UnlockableTypes.types _itemType;
    private string _bgText;

    /// <summary>
    /// True while the dialog is open in display mode, with OK hidden and Cancel moved;
    /// HideConfirmMenu checks it to undo the move.
    /// </summary>
    private bool _isDisplay;

    /// <summary>
    /// Gallery hidden by HideStoreItems(true) and reactivated by HideStoreItems(false); it stays
    /// null until a gallery is found active when the dialog opens.
    /// </summary>
    private GameObject selectedGallery;

    public Texture[] dialogBackgroundImgs;
    /// <summary>
    /// Last matched background, kept across calls, so if no texture matches a name the previous
    /// dialog's background stays on.
    /// </summary>
    private Texture bgImage;

	// Use this for initialization
	void Start () {
			// GameObject.Find returns only active objects, so every lookup runs while the objects
			// are still shown; DialogBox is hidden only after all of them are found.
			DialogBox = GameObject.Find("DialogBox");
			MenuBar = GameObject.Find("MenuBar");
			menuSheep = GameObject.Find("MenuSheep");
			menuWolf = GameObject.Find("MenuWolfs");
			menuAmmo = GameObject.Find("MenuAmmo");
			menuShaver = GameObject.Find("MenuShaver");

			sheepList = GameObject.Find("prefab_SheepGallery");
			wolfList = GameObject.Find("prefab_WolfGallery");
			shaverList = GameObject.Find("prefab_ShaverGallery");
			ammoList = GameObject.Find("prefab_AmmoGallery");
			btnBack = GameObject.Find("btnBack");
			
			DialogBox.SetActiveRecursively(false);
			
	}
	
	/// <summary>
	/// Opens the dialog for one item: modifier3 and modifier4 feed the type-specific fields in
	/// ShowFields, points feeds the Shaver and Ammo fields, and isDisplay opens it view-only.
	/// </summary>
	public void DoConfirmMenu(string charName,string price,string points,string modifier3,string modifier4, UnlockableTypes.types itemType,
                                        string bgText, bool isDisplay)
	{
		_name = charName;
        _price = price;
        _points = points;
		_modifier3 = modifier3;
        _modifier4 = modifier4;
        _itemType = itemType;
        _bgText = bgText;
        _isDisplay = isDisplay;
		DialogBox.SetActiveRecursively(true);
        // btnOk is shown again on every open because an earlier display-mode open may have hidden
        // its renderer.
        DialogBox.transform.FindChild("btnOk").gameObject.renderer.enabled = true;
        ApplyBackground(charName);
        FillData();
        HideStoreItems(true);
        if(_isDisplay) {
            DoDisplayMode();
        }
	}

    /// <summary>
    /// Reverses DoDisplayMode's shift by moving Cancel 2.9 units right in world x. It has to pair
    /// with one DoDisplayMode call, since each call moves the button another 2.9 units.
    /// </summary>
    private void ResetButtonPosition() {
        Vector3 newPosition = new Vector3(0,0,0);
        newPosition.x = DialogBox.transform.FindChild("btnCancel").gameObject.transform.position.x + 2.9f;
        newPosition.y = DialogBox.transform.FindChild("btnCancel").gameObject.transform.position.y;
        newPosition.z = DialogBox.transform.FindChild("btnCancel").gameObject.transform.position.z;
        DialogBox.transform.FindChild("btnCancel").gameObject.transform.position = newPosition;
    }

    /// <summary>
    /// View-only mode hides OK's renderer and moves Cancel 2.9 units left in world x, keeping its y
    /// and z.
    /// </summary>
    private void DoDisplayMode() {
        DialogBox.transform.FindChild("btnOk").gameObject.renderer.enabled = false;
        Vector3 newPosition = new Vector3(0,0,0);
        newPosition.x = DialogBox.transform.FindChild("btnCancel").gameObject.transform.position.x - 2.9f;
        newPosition.y = DialogBox.transform.FindChild("btnCancel").gameObject.transform.position.y;
        newPosition.z = DialogBox.transform.FindChild("btnCancel").gameObject.transform.position.z;
        DialogBox.transform.FindChild("btnCancel").gameObject.transform.position = newPosition;
    }

    /// <summary>
    /// ShowFields runs first to set which optional fields are visible and what they hold; name,
    /// price and description are filled for every type.
    /// </summary>
    private void FillData() {
        ShowFields(_itemType);
        DialogBox.transform.FindChild("ItemName").GetComponent<TextMesh>().text = _name;
        DialogBox.transform.FindChild("ItemPrice").GetComponent<TextMesh>().text = _price;
        DialogBox.transform.FindChild("BgDescription").GetComponent<TextMesh>().text = _bgText;
    }

    /// <summary>
    /// Each of the four known types turns on the labels and values it uses and turns off every
    /// other optional field, so switching items never leaves another type's fields showing. A type
    /// that matches no branch changes nothing and keeps the previous visibility.
    /// </summary>
    private void ShowFields(UnlockableTypes.types itemType) {
        // For Sheep, _modifier3 is the wool value and _modifier4 the shave pass value.
        if(itemType == UnlockableTypes.types.Sheep) {
            DialogBox.transform.FindChild("ItemLifeBonuslbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemLiveBonus").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShot").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShotslbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShavePassReductionlbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShavePassReduction").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShotToKillReductionlbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShotToKillReduction").GetComponent<TextMesh>().renderer.enabled = false;
			//SHOW
            DialogBox.transform.FindChild("ItemWoolLbl").GetComponent<TextMesh>().renderer.enabled = true;
            DialogBox.transform.FindChild("ItemWool").GetComponent<TextMesh>().renderer.enabled = true;
            DialogBox.transform.FindChild("ItemWool").GetComponent<TextMesh>().text = _modifier3;
            DialogBox.transform.FindChild("ItemShavePasslbl").GetComponent<TextMesh>().renderer.enabled = true;
            DialogBox.transform.FindChild("ItemShavePass").GetComponent<TextMesh>().renderer.enabled = true;
            DialogBox.transform.FindChild("ItemShavePass").GetComponent<TextMesh>().text = _modifier4;
        } else if (itemType == UnlockableTypes.types.Wolf) {
            DialogBox.transform.FindChild("ItemLifeBonuslbl").GetComponent<TextMesh>().renderer.enabled = true;
            DialogBox.transform.FindChild("ItemLiveBonus").GetComponent<TextMesh>().renderer.enabled = true;
            // The life bonus (_modifier4) is shown with a " + " prefix; the shots are _modifier3.
            DialogBox.transform.FindChild("ItemLiveBonus").GetComponent<TextMesh>().text = " + " + _modifier4;
            DialogBox.transform.FindChild("ItemShot").GetComponent<TextMesh>().renderer.enabled = true;
            DialogBox.transform.FindChild("ItemShotslbl").GetComponent<TextMesh>().renderer.enabled = true;
            DialogBox.transform.FindChild("ItemShot").GetComponent<TextMesh>().text = _modifier3;
			//HIDE
            DialogBox.transform.FindChild("ItemWoolLbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemWool").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShavePasslbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShavePass").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShavePassReductionlbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShavePassReduction").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShotToKillReductionlbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShotToKillReduction").GetComponent<TextMesh>().renderer.enabled = false;
        } else if (itemType == UnlockableTypes.types.Shaver) {
            DialogBox.transform.FindChild("ItemLifeBonuslbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemLiveBonus").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShot").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShotslbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemWoolLbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemWool").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShavePasslbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShavePass").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShotToKillReductionlbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShotToKillReduction").GetComponent<TextMesh>().renderer.enabled = false;
			//display this for the shaver
            DialogBox.transform.FindChild("ItemShavePassReductionlbl").GetComponent<TextMesh>().renderer.enabled = true;
            DialogBox.transform.FindChild("ItemShavePassReduction").GetComponent<TextMesh>().renderer.enabled = true;
            // _points is shown as a percentage, e.g. "0.25" shows as "25". float.Parse throws if
            // _points is not a number; its decimal separator is '.' whatever the culture.
            DialogBox.transform.FindChild("ItemShavePassReduction").GetComponent<TextMesh>().text = (float.Parse(_points, System.Globalization.CultureInfo.InvariantCulture) * 100).ToString();
        } else if (itemType == UnlockableTypes.types.Ammo) {
            DialogBox.transform.FindChild("ItemLifeBonuslbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemLiveBonus").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShot").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShotslbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemWoolLbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemWool").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShavePasslbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShavePass").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShavePassReductionlbl").GetComponent<TextMesh>().renderer.enabled = false;
            DialogBox.transform.FindChild("ItemShavePassReduction").GetComponent<TextMesh>().renderer.enabled = false;
			//display this for the ammo
            DialogBox.transform.FindChild("ItemShotToKillReductionlbl").GetComponent<TextMesh>().renderer.enabled = true;
            DialogBox.transform.FindChild("ItemShotToKillReduction").GetComponent<TextMesh>().renderer.enabled = true;
            DialogBox.transform.FindChild("ItemShotToKillReduction").GetComponent<TextMesh>().text = _points;
			
        }
    }

    /// <summary>
    /// Strips the spaces from the name, adds the suffix "Bg_Dialog" and compares the result with
    /// each texture's name; for example, "Big Wolf" looks for "BigWolfBg_Dialog". The first match
    /// wins. If nothing matches, bgImage keeps its last value, which is null before any match.
    /// </summary>
    private void ApplyBackground(string charact) {

        foreach (Texture t in dialogBackgroundImgs) {
            string[] charNameSplit = charact.Split(' ');
            string charName = string.Empty;
            foreach (string s in charNameSplit) {
                charName += s;
            }
            if(t.name == charName + "Bg_Dialog") {
                bgImage = t;
                break;
            }
        }
        DialogBox.renderer.material.mainTexture = bgImage;
    }
	
	/// <summary>
	/// Closes in one of three ways. In display mode it moves Cancel back and restores the store at
	/// once. On a confirm (isCancel false) it shows the unlocked banner, and WaitForScreenMessage
	/// restores the store a second later. On a cancel it restores the store at once. Display mode
	/// takes precedence over isCancel.
	/// </summary>
	public void HideConfirmMenu(bool isCancel)
	{
        if(_isDisplay) {
            ResetButtonPosition();
            HideStoreItems(false);
        } else if(!isCancel) {
            ShowUnlockedText();
        } else {
            HideStoreItems(false);
        }
        // The dialog itself is hidden right away in every case; only the store's return is delayed
        // after a confirm.
        DialogBox.SetActiveRecursively(false);
    }
	
	private void ShowUnlockedText() {
            StartCoroutine(WaitForScreenMessage());
	}
	
	/// <summary>
	/// Picks the banner texture by item type, shows the banner for one second, then hides it and
	/// brings back the store.
	/// </summary>
	IEnumerator WaitForScreenMessage() {

        if(_itemType == UnlockableTypes.types.Sheep || _itemType == UnlockableTypes.types.Wolf) {
            GameObject.Find("CharUnlockedText").renderer.material.mainTexture = characterUnlocked;
        } else {
            GameObject.Find("CharUnlockedText").renderer.material.mainTexture = itemUpgraded;
        }
        GameObject.Find("CharUnlockedText").renderer.enabled = true;
                   // WaitForSeconds counts scaled time, so while Time.timeScale is 0 this wait
                   // does not end and the store does not return.
                   yield return new WaitForSeconds(1);
        GameObject.Find("CharUnlockedText").renderer.enabled = false;
        HideStoreItems(false);
    }

	/// <summary>
	/// true hides the menu bar, category buttons, back button and any active gallery, remembering
	/// the gallery; false shows them again along with the remembered gallery.
	/// </summary>
	private void HideStoreItems(bool hideItems) {
		if(hideItems) {
			MenuBar.active = false;
			menuSheep.active = false;
			menuWolf.active = false;
			menuAmmo.active = false;
			menuShaver.active = false;
			btnBack.active=false;
			// Galleries are checked in the order sheep, wolf, ammo, shaver. If several are active,
			// all of them are hidden, but selectedGallery ends up as the last one checked, so only
			// that one comes back.
			if(sheepList.active){
					sheepList.SetActiveRecursively(false);
					selectedGallery = sheepList;
			}
			if(wolfList.active) {
					wolfList.SetActiveRecursively(false);
					selectedGallery = wolfList;
			}
			if(ammoList.active){
					ammoList.SetActiveRecursively(false);
					selectedGallery = ammoList;
			}
			if(shaverList.active){
					shaverList.SetActiveRecursively(false);
					selectedGallery = shaverList;
			}
		} else {
			MenuBar.active = true;
			menuSheep.active = true;
			menuWolf.active = true;
			menuAmmo.active = true;
			menuShaver.active = true;
			btnBack.active=true;
			// Relies on an earlier HideStoreItems(true) call having found an active gallery and
			// set selectedGallery.
			selectedGallery.SetActiveRecursively(true);
		}
	} 
}
