/*
 * Drives the store scene through the shared scene-test helpers and checks what the player sees and
 * what gets saved. Each test seeds the wool balance in PlayerPrefs before entering the barn, then
 * taps, drags or calls store components directly. The first test covers the wool total, gallery
 * contents, switching galleries, swiping, zooming and leaving. The others cover buying, refusals,
 * wolf details and how unlocks set the active shaver and ammo levels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests : SceneTest
{
	/// <summary>
	/// Transform.Find looks up a direct child by name, so the item must sit directly under the
	/// gallery object; BuyButton relies on the child being named "button" plus the item name.
	/// </summary>
	static GameObject Thumbnail(string gallery, string item) { return Find(gallery).transform.Find(item).gameObject; }
	static Renderer BuyButton(string gallery, string item) { return Thumbnail(gallery, item).transform.Find("button" + item).renderer; }

	[Fact]
	public void StoreShowsWoolAndGalleriesFromConfigAndSwitchesSwipesAndLeaves()
	{
		// The balance has to be stored before the barn opens, because the total shown on entry
		// must read 1234.
		PlayerPrefs.SetInt("Wool", 1234);
		Run("tap btnBarn");
		Assert.True(CameraOn("CameraStore"));
		Assert.Equal("1234", Text("WoolTotal"));
		Assert.Null(Find("prefab_WolfGallery"));
		// Only the sheep gallery exists at first, and it holds seven thumbnails.
		Assert.Equal(7, Find("prefab_SheepGallery").GetComponentsInChildren(typeof(UniflowThumbnail)).Length);
		Assert.Equal(" 30000", Thumbnail("prefab_SheepGallery", "Fat Sheep").transform.Find("ItemPrice").GetComponent<TextMesh>().text);
		Assert.Equal("+ 600", Thumbnail("prefab_SheepGallery", "Fat Sheep").transform.Find("ItemWool").GetComponent<TextMesh>().text);
		Assert.False(BuyButton("prefab_SheepGallery", "Sheepy Sheep").enabled);
		Assert.True(BuyButton("prefab_SheepGallery", "Fat Sheep").enabled);

		// Switching tabs removes the sheep gallery rather than hiding it, so Find returns null
		// afterwards.
		Run("tap MenuWolfs");
		Assert.Null(Find("prefab_SheepGallery"));
		GameObject wolves = Find("prefab_WolfGallery");
		Assert.Equal(" 3", Thumbnail("prefab_WolfGallery", "Nice Wolf").transform.Find("ItemShot").GetComponent<TextMesh>().text);
		UniflowThumbnail[] thumbs = wolves.GetComponentsInChildren(typeof(UniflowThumbnail)).Cast<UniflowThumbnail>().ToArray();
		// Before any swipe, the first thumbnail is the selected one.
		Assert.True(thumbs[0].selected);
		// A backward drag moves the gallery left, so a different thumbnail becomes selected and is
		// placed at x 80, while the first one ends up turned to 280 degrees on the y axis.
		Run("drag prefab_WolfGallery back");
		Wait(1);
		Assert.True(wolves.transform.position.x < 80);
		UniflowThumbnail selected = thumbs.Single(t => t.selected);
		Assert.NotSame(thumbs[0], selected);
		Assert.Equal(280, thumbs[0].transform.localEulerAngles.y, 1);
		Assert.Equal(80, selected.transform.position.x, 1);
		UniflowGallery gallery = wolves.GetComponent<UniflowGallery>();
		// The first call zooms the gallery and its selected thumbnail in, and the second zooms
		// them back out; each needs 0.5 s to finish, and the thumbnail returns to x 80.
		gallery.SetupThumbnailZoom();
		Wait(0.5f);
		Assert.True(gallery.isZoomed && selected.isZoomed);
		gallery.SetupThumbnailZoom();
		Wait(0.5f);
		Assert.False(gallery.isZoomed || selected.isZoomed);
		Assert.Equal(80, selected.transform.position.x, 1);

		Run("tap btnBack");
		Assert.True(CameraOn("CameraMainMenu"));
		AssertNoErrors();
	}

	[Fact]
	public void BuyingTakesTheWoolUnlocksAndRefusesWhatCannotBeBought()
	{
		PlayerPrefs.SetInt("Wool", 4000);
		Run("tap btnBarn");
		Run("tap Chewing Sheep");
		Assert.Equal("Unlock Character?", Text("BgDescription"));
		Assert.Null(Find("MenuSheep"));
		// Buying costs 3000, so the 4000 balance drops to 1000, and the purchase is saved under
		// the item's name.
		Run("tap btnOk");
		Assert.Equal("1000", Text("WoolTotal"));
		Assert.Equal("- 3000", Text("WoolSubtraction"));
		Assert.True(PlayerPrefs.HasKey("Chewing Sheep"));
		Assert.Equal("CharacterUnlocked", TextureOf("CharUnlockedText"));
		// The sheep menu only appears after about a second.
		Wait(1.1f);
		Assert.NotNull(Find("MenuSheep"));
		Assert.False(BuyButton("prefab_SheepGallery", "Chewing Sheep").enabled);

		Run("tap Chewing Sheep");
		Assert.Equal("Character Unlocked", Text("BgDescription"));
		Assert.False(Find("btnOk").renderer.enabled);
		Run("tap btnCancel");
		Assert.Null(Find("DialogBox"));
		// Cancelling must also restore Time.timeScale to 1.
		Assert.Equal(1, Time.timeScale);

		// Fat Sheep costs 30000, which is more than the 1000 left, so the purchase is refused and
		// nothing changes.
		Run("tap buttonFat Sheep");
		Assert.Equal("More Wool to Unlock", Text("BgDescription"));
		Run("tap btnCancel");
		Assert.Equal("1000", Text("WoolTotal"));
		Assert.False(PlayerPrefs.HasKey("Fat Sheep"));
		AssertNoErrors();
	}

	[Fact]
	public void DialogShowsAWolfsShotsAndLifeBonus()
	{
		PlayerPrefs.SetInt("Wool", 20000);
		Run("tap btnBarn");
		Run("tap MenuWolfs");
		Run("tap Camo Wolf");
		Assert.Equal("4", Text("ItemShot"));
		Assert.Equal(" + 1", Text("ItemLiveBonus"));
	}

	[Fact]
	public void BuyItemChangesNothingForOwnedShortOrFreeItems()
	{
		PlayerPrefs.SetInt("Wool", 500);
		Run("tap btnBarn");
		// Unlocking Fat Sheep first makes the first call test the already-owned case. The 5000000
		// price is more than the 500 available, and " 0" is a free item, so the balance must stay
		// the same.
		Get<Config>("CameraMainMenu").UnlockItem("Fat Sheep");
		StoreGestureHandler store = Get<StoreGestureHandler>("CameraStore");
		GameObject sheep = Find("prefab_SheepGallery");
		store.DoBuyItem("Fat Sheep", " 100", sheep);
		store.DoBuyItem("Tough Sheep", " 5000000", sheep);
		store.DoBuyItem("Little Sheep", " 0", sheep);
		Assert.Equal(500, PlayerPrefs.GetInt("Wool"));
		Assert.False(PlayerPrefs.HasKey("Tough Sheep") || PlayerPrefs.HasKey("Little Sheep"));
	}

	[Fact]
	public void UnlockMovesTheActiveShaverAndAmmoToTheHighestLevel()
	{
		Config config = Get<Config>("CameraMainMenu");
		// Unlocked on a device whose culture writes decimals with a comma.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		foreach (string item in new[] { "Decent Shaver", "Junk Shaver", "Used Buckshot", "Salt Buckshot" }) config.UnlockItem(item);
		// The invariant culture is restored so later code does not run under the German culture.
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		UnlockableItems items = GameStateSingleton.Instance.unlockableItems;
		// Unlocking these four items must leave the shaver at level 3 with a modifier of 0.2, and
		// the ammo at level 3 with a modifier of 2.
		Assert.Equal(3, items.shaverProperties.ItemLevel);
		Assert.Equal(0.2f, items.shaverProperties.ModifierValue);
		Assert.Equal(3, items.ammoProperties.ItemLevel);
		Assert.Equal(2, items.ammoProperties.ModifierValue);
	}
}
