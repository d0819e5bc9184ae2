/*
 * Runs the store screen by raycasting each FingerGestures tap into the scene and acting on what it
 * hits: tabs switch which of four gallery objects is active, and item or price-button taps open a
 * confirm dialog filled from Config's unlock tables. The tap that opens a dialog stores the item
 * name, price text and parent object in fields, and a later btnOk tap hands those stored values to
 * DoBuyItem. So a purchase only works after a dialog has been opened. DoBuyItem deducts wool,
 * unlocks the item, refreshes the wool text, briefly shows the amount spent and hides the item's
 * buy button. Start must run before any tap, because it resolves Config, the dialog, the material
 * loader and the galleries that every later step uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoreGestureHandler : MonoBehaviour
{
    /// <summary>
    /// Holds the unlock tables, the wool total and the unlock and wool operations that every
    /// purchase path goes through.
    /// </summary>
    private Config config;
    private CustomConfirmDialog dialogBox;
    private MaterialLoader matLoader;
    private SceneManager manager;
    private GameObject sheepList;
    private GameObject wolfList;
    private GameObject shaverList;
    private GameObject ammoList;
    /// <summary>
    /// The selection fields stay null until SetPurchaseDialog, SetDisplayDialog or the button
    /// branch of FindButton fills them. btnOk reads them unchanged.
    /// </summary>
    private string SelectedItemName;
    private string SelectedItemPrice;
    private GameObject SelectedItem;

    // Use this for initialization
    void Start()
    {
        // Components are looked up by scene object name. GameObject.Find returns null when no
        // active object has that name, so the following GetComponent call would throw.
        matLoader = GameObject.Find("CameraMainMenu").GetComponent<MaterialLoader>();
        manager = GameObject.Find("CameraMainMenu").GetComponent<SceneManager>();
        config = GameObject.Find("CameraMainMenu").GetComponent<Config>();
        dialogBox = GameObject.Find("CameraStore").GetComponent<CustomConfirmDialog>();
        // UpdateWoolDisplay reads config, so it has to come after the lookups above.
        UpdateWoolDisplay();

        // GameObject.Find only finds active objects, so all four galleries are located before
        // three of them are deactivated. The store therefore opens on the sheep gallery.
        sheepList = GameObject.Find("prefab_SheepGallery");
        wolfList = GameObject.Find("prefab_WolfGallery");
        shaverList = GameObject.Find("prefab_ShaverGallery");
        ammoList = GameObject.Find("prefab_AmmoGallery");
        wolfList.SetActiveRecursively(false);
        ammoList.SetActiveRecursively(false);
        shaverList.SetActiveRecursively(false);
    }

    /// <summary>
    /// Public entry that looks up Config and the dialog again and reloads saved settings, so the
    /// wool total shown matches the current data.
    /// </summary>
    public void LoadStore()
    {
        config = GameObject.Find("CameraMainMenu").GetComponent<Config>();
        dialogBox = GameObject.Find("CameraStore").GetComponent<CustomConfirmDialog>();
        config.LoadSettings();
        UpdateWoolDisplay();
    }

    /// <summary>
    /// The handler subscribes to the static tap event only while enabled, and OnDisable removes it
    /// again, so a disabled store ignores taps.
    /// </summary>
    void OnEnable()
    {
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
    }

    private void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos)
    {
        FindButton(fingerPos);
    }

    /// <summary>
    /// Plays whatever clip is set on this object's AudioSource.
    /// </summary>
    private void PlaySound()
    {
        audio.Play();
    }

    /// <summary>
    /// Builds a six-slot array: [0] is the item name, [1]–[4] come from the item's Config row, and
    /// [5] is the row's first field. FindButton parses [1] as the price and [5] as the lock state
    /// (0 locked, 1 unlocked). A name missing from the table makes hashTable[item] null, and
    /// ToString then throws. For type None, slots 1–5 stay null.
    /// </summary>
    private string[] GetItemDetails(string item, UnlockableTypes.types itemType)
    {

        Hashtable hashTable = new Hashtable();
        string[] list = new string[6];
        list[0] = item;
        // Sheep rows put fields 2 and 3 the other way round. For row fields [t0,t1,t2,t3,t4] the
        // result is [name,t1,t3,t2,t4,t0], while the other three types keep t2 before t3.
        if (itemType == UnlockableTypes.types.Sheep)
        {
            hashTable = config.unlockedSheep;
            string[] tempArr = config.makeArrayFromString(hashTable[item].ToString());

            list[1] = tempArr[1];
            list[2] = tempArr[3];
            list[3] = tempArr[2];
            list[4] = tempArr[4];
            list[5] = tempArr[0];
        }
        else if (itemType == UnlockableTypes.types.Wolf)
        {
            hashTable = config.unlockedWolfs;
            string[] tempArr = config.makeArrayFromString(hashTable[item].ToString());

            list[1] = tempArr[1];
            list[2] = tempArr[2];
            list[3] = tempArr[3];
            list[4] = tempArr[4];
            list[5] = tempArr[0];
        }
        else if (itemType == UnlockableTypes.types.Ammo)
        {
            hashTable = config.unlockedAmmo;
            string[] tempArr = config.makeArrayFromString(hashTable[item].ToString());

            list[1] = tempArr[1];
            list[2] = tempArr[2];
            list[3] = tempArr[3];
            list[4] = tempArr[4];
            list[5] = tempArr[0];
        }
        else if (itemType == UnlockableTypes.types.Shaver)
        {
            hashTable = config.unlockedShaver;
            string[] tempArr = config.makeArrayFromString(hashTable[item].ToString());

            list[1] = tempArr[1];
            list[2] = tempArr[2];
            list[3] = tempArr[3];
            list[4] = tempArr[4];
            list[5] = tempArr[0];
        }
        return list;
    }

    /// <summary>
    /// Case-insensitive substring test, where the first match wins in the order sheep, wolf,
    /// shaver, buckshot. For example "WolfShaver" is classed as Wolf. Ammo is recognised by
    /// "BUCKSHOT", not by "AMMO".
    /// </summary>
    private UnlockableTypes.types CheckType(string name)
    {
        if (name.ToUpper().Contains("SHEEP"))
        {
            return UnlockableTypes.types.Sheep;
        }
        else if (name.ToUpper().Contains("WOLF"))
        {
            return UnlockableTypes.types.Wolf;
        }
        else if (name.ToUpper().Contains("SHAVER"))
        {
            return UnlockableTypes.types.Shaver;
        }
        else if (name.ToUpper().Contains("BUCKSHOT"))
        {
            return UnlockableTypes.types.Ammo;
        }
        else
        {
            return UnlockableTypes.types.None;
        }
    }

    /// <summary>
    /// Only decides the dialog wording: names containing sheep or wolf get "Unlock Character?", and
    /// everything else gets "Upgrade Item?".
    /// </summary>
    private bool CheckIfCharacter(string name)
    {
        if (name.ToUpper().Contains("SHEEP") || name.ToUpper().Contains("WOLF"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Opens the dialog that can lead to a purchase. The target needs a child named "ItemPrice"
    /// with a TextMesh, and a parent, because both are stored for the btnOk step.
    /// </summary>
    private void SetPurchaseDialog(GameObject target)
    {
        UnlockableTypes.types itemType = CheckType(target.name);
        bool isCharacter = CheckIfCharacter(target.name);
        string message = string.Empty;
        string[] list = GetItemDetails(target.name, itemType);
        if (isCharacter)
        {
            message = "Unlock Character?";
        }
        else
        {
            message = "Upgrade Item?";
        }
        // Only slots 0–4 are passed on. The trailing false, together with LoadStoreDialogBox(true,
        // true), distinguishes the purchase dialog from the display-only one.
        dialogBox.DoConfirmMenu(list[0], list[1], list[2], list[3], list[4], itemType, message, false);
        matLoader.LoadStoreDialogBox(true, true);
        SelectedItemName = target.name;
        SelectedItemPrice = target.transform.FindChild("ItemPrice").GetComponent<TextMesh>().text;
        SelectedItem = target.transform.parent.gameObject;
    }

    /// <summary>
    /// Opens a display-only dialog, either "already unlocked" or "not enough wool". It still
    /// records the selection, so a later btnOk calls DoBuyItem, which then re-checks the lock state
    /// and the wool itself.
    /// </summary>
    private void SetDisplayDialog(GameObject target, bool isUnlocked)
    {
        UnlockableTypes.types itemType = CheckType(target.name);
        bool isCharacter = CheckIfCharacter(target.name);
        string[] list = GetItemDetails(target.name, itemType);
        string message = string.Empty;
        if (isUnlocked)
        {
            if (isCharacter)
            {
                message = "Character Unlocked";
            }
            else
            {
                message = "Item Upgraded";
            }
        }
        else
        {
            message = "More Wool to Unlock";
        }
        dialogBox.DoConfirmMenu(list[0], list[1], list[2], list[3], list[4], itemType, message, true);
        matLoader.LoadStoreDialogBox(true, false);
        SelectedItemName = target.name;
        SelectedItemPrice = target.transform.FindChild("ItemPrice").GetComponent<TextMesh>().text;
        SelectedItem = target.transform.parent.gameObject;
    }

    /// <summary>
    /// Makes two passes over the same hits. The first looks only for tab objects. The second,
    /// skipped when a tab was hit, handles the first hit that matches an item rule. RaycastAll
    /// returns hits in no guaranteed order.
    /// </summary>
    private void FindButton(Vector2 screenPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit[] hit = Physics.RaycastAll(ray);  //store anything that's hit by the touch ray in an array
        bool menuTapped = false;

        foreach (RaycastHit i in hit)  //check for menu items first to cut down on weird touch interaction
        {
            if (i.collider.gameObject.name.Contains("Menu"))
            {
                // Tab objects need "Menu" plus a category word in their name. menuTapped then
                // skips the second loop, so one tap never both switches tabs and acts on an item.
                if (i.collider.gameObject.name.Contains("Sheep"))
                {
                    PlaySound();
                    DoSheepList();
                    menuTapped = true;
                    break;
                }
                else if (i.collider.gameObject.name.Contains("Wolf"))
                {
                    PlaySound();
                    DoWolfList();
                    menuTapped = true;
                    break;
                }
                else if (i.collider.gameObject.name.Contains("Shaver"))
                {
                    PlaySound();
                    DoShaverList();
                    menuTapped = true;
                    break;
                }
                else if (i.collider.gameObject.name.Contains("Ammo"))
                {
                    PlaySound();
                    DoAmmoList();
                    menuTapped = true;
                    break;
                }
            }
        }
        // Checks run in this order for each hit: a name containing "button", then the "StoreItem"
        // tag, then btnOk, btnCancel and btnBack. The first matching rule ends the loop.
        for (int i = 0; i < hit.Length; i++)  //iterate through the list to find what's behind the touch ray; do the appropriate command after the item is found
        {
            if (menuTapped)
            {
                break;
            }
            if (hit[i].collider.gameObject.name.Contains("button"))
            {
                PlaySound();
                // Freezes scaled time while the dialog is open. btnOk and btnCancel set it back to
                // 1.
                Time.timeScale = 0;
                // The price text is parsed here without any stripping, so it has to be plain
                // digits or int.Parse throws a FormatException.
                SelectedItemPrice = hit[i].collider.gameObject.transform.parent.FindChild("ItemPrice").GetComponent<TextMesh>().text;
                if (config.hasEnoughWool(int.Parse(SelectedItemPrice)))
                {
                    // The button's parent is the item object itself, so the dialog gets the item's
                    // name and price.
                    SetPurchaseDialog(hit[i].collider.gameObject.transform.parent.gameObject);
                }
                else
                {
                    SetDisplayDialog(hit[i].collider.gameObject.transform.parent.gameObject, false);
                }
                break;
            }
            else if (hit[i].collider.gameObject.tag == "StoreItem")
            {
                PlaySound();
                UnlockableTypes.types itemType = CheckType(hit[i].collider.gameObject.name);
                string[] itemList = GetItemDetails(hit[i].collider.gameObject.name, itemType);
                // A [5] value of 0 means locked and 1 means unlocked. Any other value matches
                // neither branch, and the same hit then goes on to the btn checks below.
                if (int.Parse(itemList[5]) == 0)
                {
                    // Slot 1 is the price from the Config row, not the ItemPrice text used in the
                    // button branch.
                    if (config.hasEnoughWool(int.Parse(itemList[1])))
                    {
                        SetPurchaseDialog(hit[i].collider.gameObject);
                        break;
                    }
                    else
                    {
                        SetDisplayDialog(hit[i].collider.gameObject, false);
                        break;
                    }
                }
                else if (int.Parse(itemList[5]) == 1)
                {
                    SetDisplayDialog(hit[i].collider.gameObject, true);
                    break;
                }
            }
            if (hit[i].collider.gameObject.name.Contains("btnOk"))
            {
                PlaySound();
                // Buys whatever the last opened dialog recorded. DoBuyItem performs its own lock,
                // wool and price checks.
                DoBuyItem(SelectedItemName, SelectedItemPrice, SelectedItem);
                dialogBox.HideConfirmMenu(false);
                Time.timeScale = 1;
                break;
            }
            if (hit[i].collider.gameObject.name.Contains("btnCancel"))
            {
                PlaySound();
                // Cancel also resets the store dialog material and passes true to HideConfirmMenu,
                // whereas OK passes false.
                matLoader.LoadStoreDialogBox(false, false);
                dialogBox.HideConfirmMenu(true);
                Time.timeScale = 1;
                break;
            }
            if (hit[i].collider.gameObject.name.Contains("btnBack"))
            {
                PlaySound();
                // Leaves the store through SceneManager. Time scale is not changed on this path.
                manager.DoMainMenu();
                break;
            }
        }
    }

    private void UpdateWoolDisplay()
    {
        // Assumes an active object named "WoolTotal" with a TextMesh exists.
        GameObject.Find("WoolTotal").GetComponent<TextMesh>().text = config.wool.ToString();
    }

    /// <summary>
    /// For a price of 250 the text reads "- 250". Each call starts its own coroutine, so an earlier
    /// call can hide the text before a later one's 10 seconds have passed.
    /// </summary>
    private void ShowRemovedWool(string price)
    {
        GameObject.Find("WoolSubtraction").GetComponent<TextMesh>().text = "- " + price;
        StartCoroutine(HoldSubtractionVisible());
    }

    private IEnumerator HoldSubtractionVisible()
    {
        GameObject.Find("WoolSubtraction").renderer.enabled = true;
        // WaitForSeconds counts scaled time, so the countdown does not advance while
        // Time.timeScale is 0.
        yield return new WaitForSeconds(10f);
        GameObject.Find("WoolSubtraction").renderer.enabled = false;
    }

    public void DoBuyItem(string objectKey, string objectPrice, GameObject target)
    {
        // Strips any "button" text from the key and "Price: " from the price. For example
        // "buttonRobotWolf" becomes "RobotWolf" and "Price: 300" becomes 300. int.Parse throws if
        // anything other than digits remains.
        objectKey = objectKey.Replace("button", string.Empty).Trim();  //remove characters from objectKey and objectPrice to get it back into a state where we can use it still.
        objectPrice = objectPrice.Replace("Price: ", string.Empty).Trim();
        int price = int.Parse(objectPrice);
        // A purchase needs the item to be locked, enough wool, and a price above zero, so zero and
        // negative prices never unlock anything.
        if (!config.isItemUnlocked(objectKey) && config.hasEnoughWool(price) && price > 0)  //added price checking if it's a zero priced item 
        {
            // Wool is deducted before unlocking, and the display is refreshed after both, so the
            // shown total includes this purchase.
            config.RemoveTotalWool(price);
            config.UnlockItem(objectKey);
            UpdateWoolDisplay();
            ShowRemovedWool(price.ToString());
            // target is the item's parent, so FindChild(objectKey) gets back to the item, and
            // HideClickedItem then looks for its "button"+key child.
            HideClickedItem(target.transform.FindChild(objectKey).gameObject, objectKey);
        }
    }

    public void HideClickedItem(GameObject unlocked, string key)
    {
        // Only the renderer is turned off. The collider stays, so taps can still hit it, and
        // DoBuyItem's unlock check blocks a second purchase.
        unlocked.transform.FindChild("button" + key).renderer.enabled = false;
    }

    /// <summary>
    /// Each tab method leaves exactly one of the four galleries active. SetActiveRecursively also
    /// switches every child.
    /// </summary>
    public void DoWolfList()
    {
        sheepList.SetActiveRecursively(false);
        wolfList.SetActiveRecursively(true);
        shaverList.SetActiveRecursively(false);
        ammoList.SetActiveRecursively(false);
    }

    public void DoSheepList()
    {
        sheepList.SetActiveRecursively(true);
        wolfList.SetActiveRecursively(false);
        shaverList.SetActiveRecursively(false);
        ammoList.SetActiveRecursively(false);
    }

    public void DoShaverList()
    {
        sheepList.SetActiveRecursively(false);
        wolfList.SetActiveRecursively(false);
        shaverList.SetActiveRecursively(true);
        ammoList.SetActiveRecursively(false);
    }

    public void DoAmmoList()
    {
        sheepList.SetActiveRecursively(false);
        wolfList.SetActiveRecursively(false);
        shaverList.SetActiveRecursively(false);
        ammoList.SetActiveRecursively(true);
    }
}
