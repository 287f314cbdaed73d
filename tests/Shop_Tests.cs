/*
 * Tests the Weapon_Purchase shop in the menu scene: default equipment on start, browsing panels,
 * buying and equipping, armor and medkit prefs, upgrades, throwables, store purchases and message
 * closing. Item state lives in "Status: " prefs whose values are empty, "Purchased" or "Equipped".
 * Equipping moves "Equipped" away only from items of the same kind. Browsing uses Weapon_Pressed
 * with a slot index followed by Weapon_NametoShow with the item's name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class Shop_Tests : Game_Test
{
	/// <summary>
	/// These titles are also the keys of the status prefs, so they must match the shop's item names
	/// exactly.
	/// </summary>
	const string AR_1 = "AR-1 (20% - Bullet Damage)", AR_2 = "AR-2 (40% - Bullet Damage)";

	[Fact]
	public void Shop_Start_Equips_The_First_Weapons_And_Clears_Stale_Armor ()
	{
		Equip (AR_2);
		Equip ("MD-1 (25% Health Recovery)");
		Set ("MD", 13);
		Open (0);
		// With no AR pref set, the stale "Equipped" on AR_2 is cleared to empty. The medkit keeps
		// its status because MD is set.
		Assert.Equal (("Equipped", "Equipped", ""), (Status ("SMG"), Status ("M-1911"), Status (AR_2)));
		Assert.Equal ("Equipped", Status ("MD-1 (25% Health Recovery)"));
		// A fresh start shows 1500 cash, and only the first body slots 0 and 8 are visible.
		Assert.Equal ("1500", Txt ("Shop_Cash"));
		var body = Weapon_Purchase.Instance.Weapon_on_Body;
		Assert.True (body [0].activeSelf && body [8].activeSelf && !body [1].activeSelf);
	}

	[Fact]
	public void Browsing_Shows_Title_Status_Prices_And_Throwable_Counts ()
	{
		Open (0);
		Run ("Weapon_Purchase.Weapon_Selection_Pressed 1");
		Assert.Equal (("M-1911", "Status : Equipped", "Upgrade Price : 300"), (Txt ("Weapon_Title"), Txt ("Weapon_Status"), Txt ("Weapon_Upgrade_Price")));
		Assert.True (On ("Category_1") && !On ("Category_0") && On ("upgrade_Box"));
		Run ("Weapon_Purchase.Weapon_Pressed 9", "Weapon_Purchase.Weapon_NametoShow MS-122");
		// An unowned item shows its price and a Buy label, and hides the upgrade button.
		Assert.Equal (("Price : 800", "Buy"), (Txt ("Weapon_Status"), Txt ("Weapon_Btn_Text")));
		Assert.False (On ("Wepon_Upgrade_Btn"));
		Run ("Weapon_Purchase.Weapon_Selection_Pressed 8");
		// Panel 8 is the rocket, whose count starts at 2.
		Assert.Equal (("ROCKET", "RPG Count : 2", "Price : 800"), (Txt ("Weapon_Title"), Txt ("Gernade_Count"), Txt ("Weapon_Status")));
		Assert.True (On ("Grenade_Buy_Btn"));
		foreach (var (panel, title) in new[] { (2, "M4-SNIPER"), (3, "HMG-900"), (4, AR_1), (5, "MD-1 (25% Health Recovery)"), (7, "C-40") })
		{
			Run ("Weapon_Purchase.Weapon_Selection_Pressed " + panel);
			Assert.Equal (title, Txt ("Weapon_Title"));
		}
	}

	[Fact]
	public void Buying_Takes_Cash_And_Equipping_Demotes_Only_The_Same_Tag ()
	{
		Open (0);
		Run ("Weapon_Purchase.Weapon_Pressed 9", "Weapon_Purchase.Weapon_NametoShow MS-122", "Weapon_Purchase.Buy_Equip_Weapon");
		// MS-122 costs 800, so 1500 leaves 700. The second press equips it, demoting M-1911 but
		// not SMG.
		Assert.Equal (("Purchased", 700, "PURCHASE SUCCESSFUL!"), (Status ("MS-122"), Int ("Cash"), Txt ("Msg_Txt")));
		Run ("Weapon_Purchase.Buy_Equip_Weapon");
		Assert.Equal (("Equipped", "Purchased", "Equipped"), (Status ("MS-122"), Status ("M-1911"), Status ("SMG")));
		Run ("Weapon_Purchase.Weapon_Pressed 10", "Weapon_Purchase.Weapon_NametoShow RT-21", "Weapon_Purchase.Buy_Equip_Weapon");
		// RT-21 costs more than the 700 left, so the purchase fails and both the status and the
		// cash stay unchanged.
		Assert.Equal (("", 700, "UNSUCCESSFUL"), (Status ("RT-21"), Int ("Cash"), Txt ("Msg_Title")));
	}

	[Fact]
	public void Armor_And_Medkit_Slots_Map_To_AR_And_MD ()
	{
		Set ("Cash", 10000);
		Open (0);
		foreach (var (slot, name) in new[] { (25, AR_2), (29, "MD-3 (75% Health Recovery)"), (24, AR_1) })
			Run ("Weapon_Purchase.Weapon_Pressed " + slot, "Weapon_Purchase.Weapon_NametoShow " + name, "Weapon_Purchase.Buy_Equip_Weapon", "Weapon_Purchase.Buy_Equip_Weapon");
		Assert.Equal ((13, 15), (Int ("AR"), Int ("MD")));
		Assert.Equal (("Equipped", "Purchased"), (Status (AR_1), Status (AR_2)));
		// The armor and medkit panels hide all upgrade controls.
		Assert.False (On ("Wepon_Upgrade_Btn") || On ("upgrade_Box") || On ("Weapon_Upgrade_Price"));
	}

	[Fact]
	public void Upgrades_Raise_The_Prefs_Up_To_Level_3_And_Fail_When_Cash_Is_Short ()
	{
		Set ("Cash", 1000);
		Open (0);
		Run ("Weapon_Purchase.Upgrade_Weapon", "Weapon_Purchase.Upgrade_Weapon");
		// Two SMG upgrades give Upgrade, BulletsPerClip and Ammo 2, Range 4 and Damage 6. They
		// cost 900 in total, leaving 100, and the bar reads 0.8.
		Assert.Equal (new[] { 2, 2, 2, 4, 6 }, new[] { "Upgrade", "BulletsPerClip", "Ammo", "Range", "Damage" }.Select (k => Int ("Weapon_" + k + "_SMG")));
		Assert.Equal (("100", 0.8f), (Txt ("Shop_Cash"), Obj ("Upgrade_Bar").GetComponent<UnityEngine.UI.Image> ().fillAmount));
		Run ("Weapon_Purchase.Upgrade_Weapon");
		Assert.Equal ((2, "UNSUCCESSFUL"), (Int ("Weapon_Upgrade_SMG"), Txt ("Msg_Title")));
		Set ("Cash", 1000);
		Run ("Weapon_Purchase.Upgrade_Weapon");
		// The third upgrade costs 900, taking 1000 to 100. Level 3 is the top, so the upgrade
		// controls hide.
		Assert.Equal ((3, 100), (Int ("Weapon_Upgrade_SMG"), Int ("Cash")));
		Assert.False (On ("Wepon_Upgrade_Btn") || On ("upgrade_Box"));
	}

	[Fact]
	public void Throwables_Add_One_Up_To_The_Cap_And_Fail_When_Cash_Is_Short ()
	{
		Set ("Cash", 1000);
		Open (0);
		Run ("Weapon_Purchase.Weapon_Selection_Pressed 6", "Weapon_Purchase.Buy_Grenade_RPG");
		// Each grenade adds one and costs 300: 1000 goes to 700 with 3 grenades.
		Assert.Equal ((3, 700, "Grenade Count : 3"), (Int ("Grenades_Count"), Int ("Cash"), Txt ("Gernade_Count")));
		Assert.True (On ("Grenade_Buy_Btn"));
		Run ("Weapon_Purchase.Buy_Grenade_RPG", "Weapon_Purchase.Buy_Grenade_RPG");
		Assert.Equal ((5, 100), (Int ("Grenades_Count"), Int ("Cash")));
		// Reaching 5 grenades with 100 cash left hides the buy button.
		Assert.False (On ("Grenade_Buy_Btn"));
		Run ("Weapon_Purchase.Weapon_Selection_Pressed 7", "Weapon_Purchase.Buy_Grenade_RPG");
		// C-40 costs more than the remaining 100, so its count stays at 0.
		Assert.Equal ((0, "UNSUCCESSFUL"), (Int ("C-40_Count"), Txt ("Msg_Title")));
	}

	[Fact]
	public void Store_Purchase_Fails_Unpaid_And_Reaches_The_Item_When_Paid ()
	{
		Open (0);
		// Call_InApp on panel 4 asks the store for armor_1. An unpaid attempt leaves AR_1 unowned.
		Assert.Contains ("Store: armor_1 unpaid", Run ("Weapon_Purchase.Weapon_Selection_Pressed 4", "Weapon_Purchase.Call_InApp"));
		Assert.Equal (("UNSUCCESSFUL", ""), (Txt ("Msg_Title"), Status (AR_1)));
		Store.Paid = true;
		Run ("Weapon_Purchase.Call_InApp");
		Assert.Equal (("CONGRATULATIONS", "Purchased"), (Txt ("Msg_Title"), Status (AR_1)));
		// Panel 0 has no store product, so the request logs an empty name. The message panel still
		// opens.
		Assert.Contains ("Store:  paid", Run ("Weapon_Purchase.Close_Msg", "Weapon_Purchase.Weapon_Selection_Pressed 0", "Weapon_Purchase.Call_InApp"));
		Assert.True (On ("MSG_PANEL"));
	}

	[Fact]
	public void Close_Msg_Closes_The_Message ()
	{
		Open (0);
		// The failure message is opened directly, without a purchase, before it is closed.
		Weapon_Purchase.Instance.Msg_Failed ();
		Run ("Weapon_Purchase.Close_Msg");
		Assert.False (On ("MSG_PANEL"));
	}
}
