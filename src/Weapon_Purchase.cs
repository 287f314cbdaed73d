/*
 * Runs a shop screen for weapons, armor, medkits and throwables, keeping ownership, equip state,
 * stock counts, upgrade levels and cash in PlayerPrefs. Each item is identified by its index in
 * Weapon_Models, which also indexes Weapon_Prices, and by its GameObject name, which forms keys
 * such as "Status: " + name holding "Purchased", "Equipped" or nothing. Opening a panel or picking
 * an item runs Weapon_Pressed, which records the slot index and any throwable tag, and then
 * Weapon_NametoShow, which records W_Name. The buy, equip, upgrade and in-app methods act on those
 * remembered values, and afterwards Check_Weapon_Status redraws buttons, price text and the
 * upgrade bar while Check_Weapon_onBody shows equipped models on the character.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Weapon_Purchase : MonoBehaviour {


	/// <summary>
	/// Set by the first instance whose Start runs; later instances leave it unchanged.
	/// </summary>
	public static  Weapon_Purchase Instance ;
	[System.Serializable]
	public class Weapon_Upgradation{
		public string Weapon_Name;
		public  int [] Upgrade_Prices;
	}

	public  GameObject [] Weapon_Selection_Panels;
	public GameObject [] Weapon_Models;
	/// <summary>
	/// Models on the character; each one is shown when the status key for its own name is Equipped.
	/// </summary>
	public GameObject [] Weapon_on_Body;

	public  GameObject Weapon_Status_Btn;
	public GameObject Wepon_Upgrade_Btn;
	public GameObject Grenade_Buy_Btn;
	public GameObject Weapon_Upgrade_Price;
	public GameObject upgrade_Box;

	public Text Weapon_Title;
	public Text Weapon_Status;
	public Text Weapon_Btn_Text;
	public Text Gernade_Count;
	public Text[] Cash_Txt;
	public Weapon_Upgradation [] Weapons_Upgrades;
	/// <summary>
	/// Parallel to Weapon_Models: the price of the item in slot i is Weapon_Prices[i].
	/// </summary>
	public int [] Weapon_Prices;
	public int Weapon_Clicked;
	/// <summary>
	/// Slot chosen by Assign_Weapons_toPanels as the item to show when a panel opens.
	/// </summary>
	[HideInInspector] public int start_Weapon;

	public Image Upgrade_Bar;
	/// <summary>
	/// Name of the item on display, set by Weapon_NametoShow and used as the key suffix by the buy,
	/// equip, upgrade and in-app methods.
	/// </summary>
	string W_Name;
	/// <summary>
	/// Tag of the displayed item when it is a throwable, otherwise empty; Weapon_NametoShow reads
	/// it to skip the normal status layout.
	/// </summary>
	string W_Tag;
	/// <summary>
	/// Slot of the displayed item, set by Weapon_Pressed; it selects the item's price and decides
	/// whether upgrade controls may appear.
	/// </summary>
	[HideInInspector] public int Weapon_Price_Index;

	public GameObject MSG_PANEL;
	public Text Msg_Title;
	public Text Msg_Txt;

	void Start () {

		if (Instance == null) {
			Instance = this;
		}

		// With no SMG status stored yet, the SMG and M-1911 start out equipped.
		if(!PlayerPrefs.HasKey("Status: SMG")){
			PlayerPrefs.SetString ("Status: SMG", "Equipped");
			PlayerPrefs.SetString ("Status: M-1911", "Equipped");
		}

		// AR of 0 means no armor is recorded as equipped, so any armor in slots 24 to 26 still
		// marked Equipped is cleared; medkit slots 27 to 29 get the same treatment through MD.
		if (PlayerPrefs.GetInt ("AR", 0) == 0) {
			for(int i=24; i<=26; i++){
				if (PlayerPrefs.GetString ("Status: " + Weapon_Models [i].name) == "Equipped") {
					PlayerPrefs.SetString ("Status: " + Weapon_Models [i].name, string.Empty);
				}
			}

		}
		if (PlayerPrefs.GetInt ("MD", 0) == 0) {
			for(int i=27; i<=29; i++){
				if (PlayerPrefs.GetString ("Status: " + Weapon_Models [i].name) == "Equipped") {
					PlayerPrefs.SetString ("Status: " + Weapon_Models [i].name, string.Empty);
				}
			}
		}
		// Opening panel 0 also displays its equipped weapon and sets W_Name before the body models
		// and cash labels are refreshed.
		Assign_Weapons_toPanels (0);
		Gernade_Count.text = string.Empty;
		Check_Weapon_onBody ();
		Update_Cash ();
	}
	public void Update_Cash(){
		foreach (Text t in Cash_Txt) {
			// Cash defaults to 1500 when never saved; every label in Cash_Txt gets the same value.
			t.text = PlayerPrefs.GetInt ("Cash", 1500).ToString ();
		}
	}
	/// <summary>
	/// Maps a panel number to the slot shown first: for panels 0 to 3 the last Equipped slot in the
	/// panel's range, else the range's first slot, with panel 0 keeping the current start_Weapon
	/// when none is equipped; 4 and 5 defer to the armor and medkit checks; 6 to 8 use fixed slots.
	/// Weapon_Pressed runs before Weapon_NametoShow so W_Tag is set before the name is laid out.
	/// </summary>
	void Assign_Weapons_toPanels(int n){
		
		switch (n) {
		case 0:
			for(int i=0; i<= 7; i++){
				if (PlayerPrefs.GetString ("Status: " + Weapon_Models [i].name) == "Equipped") {
					start_Weapon = i;
				}
			}
			break;
		case 1:
			bool isEquipped = false;
			for (int i = 8; i <= 15; i++) {
				if (PlayerPrefs.GetString ("Status: " + Weapon_Models [i].name) == "Equipped") {
					isEquipped = true;
					print ("Yes");
					start_Weapon = i;
				}
			}
			if (!isEquipped) {
				start_Weapon = 8;
			}
			break;
		case 2:
			bool isEquipped1 = false;
			for (int i = 16; i <= 19; i++) {

				if (PlayerPrefs.GetString ("Status: " + Weapon_Models [i].name) == "Equipped") {
					isEquipped1 = true;
					start_Weapon = i;
				}
			}
			if (!isEquipped1) {
				start_Weapon = 16;
			}
			break;
		case 3:
			bool isEquipped2 = false;
			for (int i = 20; i <= 23; i++) {
				if (PlayerPrefs.GetString ("Status: " + Weapon_Models [i].name) == "Equipped") {
					isEquipped2 = true;
					start_Weapon = i;
				}
			}
			if (!isEquipped2) {
				start_Weapon = 20;
			}

			break;
		case 4:
			Check_Armor ();
			break;
		case 5:
			Check_Medikit ();
			break;
		case 6:
			start_Weapon = 30;
			break;
		case 7:
			start_Weapon = 33;
			break;
		case 8:
			start_Weapon = 35;
			break;
	
		}
		Weapon_Pressed (start_Weapon);
		Weapon_NametoShow (Weapon_Models [start_Weapon].name);
	}
	/// <summary>
	/// Scans armor slots 24 to 26, sets start_Weapon to the Equipped one and stores AR as slot
	/// minus 11, so slot 25 gives 14. Until a match is found each pass resets AR to 0 and
	/// start_Weapon to 24, so with nothing equipped AR ends at 0.
	/// </summary>
	public void Check_Armor(){
		bool isEquipped = false;
		for (int i = 24; i <= 26; i++) {
			if (PlayerPrefs.GetString ("Status: " + Weapon_Models [i].name) == "Equipped") {
				start_Weapon = i;
				isEquipped = true;
				PlayerPrefs.SetInt ("AR", i-11);
			}
			if (!isEquipped) {
				PlayerPrefs.SetInt ("AR", 0);
				start_Weapon = 24;
			}
		}
		print (PlayerPrefs.GetInt ("AR", 0));
	}
	/// <summary>
	/// Same scan for medkit slots 27 to 29, storing MD as slot minus 14, so slot 28 gives 14, or 0
	/// with slot 27 when none is Equipped.
	/// </summary>
	public void Check_Medikit(){
		bool isEquipped = false;
		for (int i = 27; i <= 29; i++) {
			if (PlayerPrefs.GetString ("Status: " + Weapon_Models [i].name) == "Equipped") {
				start_Weapon = i;
				isEquipped = true;
				PlayerPrefs.SetInt ("MD", i-14);
			}
			if (!isEquipped) {
				start_Weapon = 27;
				PlayerPrefs.SetInt ("MD", 0);
			}
		}

	}
	/// <summary>
	/// Acts on W_Name and Weapon_Price_Index, so Weapon_Pressed and Weapon_NametoShow must already
	/// have run for the item. An owned item is equipped; any other status is handled as a purchase
	/// attempt against cash.
	/// </summary>
	public void Buy_Equip_Weapon(){
		switch (PlayerPrefs.GetString ("Status: " + W_Name)) {
		case "Purchased":
			
			// Every Equipped model sharing the chosen model's tag is set back to Purchased before
			// the chosen one is equipped, so the new item replaces whatever was equipped under
			// that tag.
			foreach (GameObject g in Weapon_Models) {
				if (g.name == W_Name) {
					foreach (GameObject go in Weapon_Models) {
						if (go.tag == g.tag) {
							if (PlayerPrefs.GetString ("Status: " + go.name) == "Equipped") {
								PlayerPrefs.SetString ("Status: " + go.name, "Purchased");
								Debug.Log (go.name);
								Debug.Log (go.tag);
							}
						}

					}
				}
			}
			PlayerPrefs.SetString ("Status: " + W_Name, "Equipped");
			print (W_Name);

			break;
		default:
			// Example: a price of 800 with 1500 cash leaves 700 and marks the item Purchased, not
			// yet Equipped.
			if (Weapon_Prices [Weapon_Price_Index] <= PlayerPrefs.GetInt ("Cash", 1500)) {
				PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash", 1500) - Weapon_Prices [Weapon_Price_Index]);
				Update_Cash ();
				PlayerPrefs.SetString ("Status: " + W_Name, "Purchased");
				Msg_Sucessful ();
			} else {
				switch (W_Name) {
				case "SHOTGUN":
				case "AUG-65":
				case "AS-33":
				case "ABR-45":
				case "AK-74":
				case "SCAR-22":
				case "JH-52":
				case "MS-122":
				case "RT-21":
				case "CB-34":
				case "LB-VORTOX":
				case "DG-66":
				case "SG-711":
				case "CS_125":
				case "M4-SNIPER":
				case "T91-SNIPER":
				case "RSA-SNIPER":
				case "M44-SNIPER":
				case "HMG-900":
				case "FT-FF":
				case "DHMG-1000":
				case "RPG-80":
					break;
				case "AR-1 (20% - Bullet Damage)":
				case "AR-2 (40% - Bullet Damage)":
				case "AR-3 (50% - Bullet Damage)":
				case "MD-1 (25% Health Recovery)":
				case "MD-2 (50% Health Recovery)":
				case "MD-3 (75% Health Recovery)":
				case "MK-2 Grenade":
				case "C-40":
				case "MOLOTOV":
				case "ROCKET":
					Msg_Failed ();
					break;
				}
				Msg_Failed ();
			}

			break;
		}
		// Re-derives AR and MD from the statuses that may have just changed, before the panel is
		// redrawn.
		Check_Armor ();
		Check_Medikit ();

		Check_Weapon_Status (W_Name);
		Main.Instance.Play_Sound ();
	}

	/// <summary>
	/// Maps the shown item's name to a store product id; the listed weapons go through Purchase,
	/// while armor, medkits, the grenade and the RPG go through consume.
	/// </summary>
	public void  Call_InApp(){
		string productId = string.Empty;
		bool isArmormedkit = false;
		switch (W_Name) {
		case "REMINGTON-1100 SHOTGUN":
			productId = "weapon_1";
			break;
		case "AK-47 Assault Rifle":
			productId = "weapon_2";
			break;
		case "M4-A1 Assault Rifle":
			productId = "weapon_3";
			break;
		case "AK-9 Rifle":
			productId = "weapon_4";
			break;
		case "MRO-A Launcher":
			productId = "weapon_5";
			break;
		case "AR-1 (20% - Bullet Damage)":
			productId = "armor_1";
			isArmormedkit = true;
			break;
		case "AR-2 (40% - Bullet Damage)":
			productId = "armor_2";
			isArmormedkit = true;
			break;
		case "AR-3 (50% - Bullet Damage)":
			productId = "armor_3";
			isArmormedkit = true;
			break;
		case "MD-1 (25% Health Recovery)":
			productId = "medkit_1";
			isArmormedkit = true;
			break;
		case "MD-2 (50% Health Recovery)":
			productId = "medkit_2";
			isArmormedkit = true;
			break;
		case "MD-3 (75% Health Recovery)":
			productId = "medkit_3";
			isArmormedkit = true;
			break;
		case "MK-2 Grenade":
			productId = "gre_2";
			isArmormedkit = true;
			break;
		case "RPG":
			productId = "rpg_2";
			isArmormedkit = true;
			break;

		}
		if (!isArmormedkit) {
			Integration_Manager.Instance.Purchase (productId);
		} else {
			Integration_Manager.Instance.consume (productId);
		}
	}

	/// <summary>
	/// The first four body models are hidden, then every body model whose status is Equipped is
	/// shown again.
	/// </summary>
	public void Check_Weapon_onBody(){
		for(int i=0; i<=3; i++){
			Weapon_on_Body [i].SetActive (false);
		}
		foreach (GameObject w in Weapon_on_Body) {
			if (PlayerPrefs.GetString ("Status: " + w.name) == "Equipped") {
				w.SetActive (true);
			}
		}

	}	
	/// <summary>
	/// Redraws the item panel for W_N in three steps: the upgrade price for its current level, then
	/// buttons and text by ownership status, then overrides by slot index.
	/// </summary>
	public void Check_Weapon_Status(string W_N){
		int weaponprice = 0;
		foreach (Weapon_Upgradation w1 in Weapons_Upgrades) {
			// Levels run 0 to 3; at level 3 no new price text is written. Example: level 1 reads
			// Upgrade_Prices[1].
			if (w1.Weapon_Name == W_N && (PlayerPrefs.GetInt ("Weapon_Upgrade_" + W_N, 0) < 3)) {
				weaponprice = w1.Upgrade_Prices [PlayerPrefs.GetInt ("Weapon_Upgrade_" + W_N, 0)];
				Weapon_Upgrade_Price.GetComponent<Text> ().text = "Upgrade Price : " + weaponprice.ToString ();
			}
		}
		// Purchased shows the Equip button, Equipped hides it, and any other value means unowned
		// and shows the price with a Buy button.
		switch (PlayerPrefs.GetString ("Status: " + W_N)) {
		case "Purchased":
			Weapon_Status_Btn.SetActive (true);

			if (PlayerPrefs.GetInt ("Weapon_Upgrade_" + W_N, 0) < 3) {
				Wepon_Upgrade_Btn.SetActive (true);

				Upgrade_Bar_Info ();

				Weapon_Upgrade_Price.SetActive (true);

			}

			Weapon_Status.text = "Status : Available";
			Weapon_Btn_Text.text = "Equip";
			break;
		case "Equipped":
			Weapon_Status_Btn.SetActive (false);
			if (PlayerPrefs.GetInt ("Weapon_Upgrade_" + W_N, 0) < 3) {
				Wepon_Upgrade_Btn.SetActive (true);

				Upgrade_Bar_Info ();

				Weapon_Upgrade_Price.SetActive (true);

			}

			Weapon_Status.text = "Status : Equipped";
			break;
		default:

			// Slot 30 shows neither price nor buttons while unowned.
			if (Weapon_Price_Index != 30) {

				Weapon_Status_Btn.SetActive (true);
				Wepon_Upgrade_Btn.SetActive (false);
				Hide_Upgrade_Bar_Info ();
				Weapon_Status.text = "Price : " + Weapon_Prices [Weapon_Price_Index].ToString ();
				Weapon_Btn_Text.text = "Buy";
			} else {
				Weapon_Status_Btn.SetActive (false);
				Wepon_Upgrade_Btn.SetActive (false);
				Hide_Upgrade_Bar_Info ();
				Weapon_Status.text = string.Empty;
				Weapon_Btn_Text.text = string.Empty;
			}

			break;
		}
		// Slots from 24 on (armor, medkits, throwables) never show upgrade controls, whatever their
		// status.
		if (Weapon_Price_Index >= 24) {

			Wepon_Upgrade_Btn.SetActive (false);
			Weapon_Upgrade_Price.SetActive (false);
			Hide_Upgrade_Bar_Info ();
		}
		Check_Weapon_onBody ();
	}

	/// <summary>
	/// Marks every model Purchased, calls Main.Instance.UW_DISABLE and stores AllWeapons as 1.
	/// </summary>
	public void Purchase_All_Weapons(){
		foreach (GameObject g in Weapon_Models) {
			PlayerPrefs.SetString ("Status: " + g.name, "Purchased");
			Check_Weapon_Status (W_Name);
		}
		Main.Instance.UW_DISABLE ();
		PlayerPrefs.SetInt("AllWeapons", 1);
	}

	/// <summary>
	/// Fills 40% per upgrade level: level 1 gives 0.4, level 2 gives 0.8.
	/// </summary>
	public void Upgrade_Bar_Info(){
		upgrade_Box.SetActive (true);
		Upgrade_Bar.enabled = true;
		Upgrade_Bar.fillAmount = (PlayerPrefs.GetInt("Weapon_Upgrade_"+W_Name)*40)/100f;

	}
	public void Hide_Upgrade_Bar_Info(){
			upgrade_Box.SetActive (false);
			Upgrade_Bar.enabled = false;
	}

	public void Weapon_Name(int Index){
		Weapon_Clicked = Index;
	}
	/// <summary>
	/// Buys the next upgrade level for W_Name, priced from Weapons_Upgrades at the current level.
	/// </summary>
	public void Upgrade_Weapon(){
		string weaponName = W_Name;
		int price = 0;
		foreach (Weapon_Upgradation w1 in Weapons_Upgrades) {
			if (w1.Weapon_Name == weaponName && (PlayerPrefs.GetInt ("Weapon_Upgrade_" + weaponName, 0) < 3)) {
				price = w1.Upgrade_Prices [PlayerPrefs.GetInt ("Weapon_Upgrade_" + weaponName, 0)];

			}
		}
		// Example: level 0, Upgrade_Prices[0] of 500 and 1500 cash give level 1, clip +1 except
		// for MRO-A Launcher, ammo +1, range +2, damage +3, and 1000 cash left.
		if (price <= PlayerPrefs.GetInt ("Cash", 1500)) {
			PlayerPrefs.SetInt ("Weapon_Upgrade_"+weaponName, PlayerPrefs.GetInt("Weapon_Upgrade_"+weaponName, 0)+1);
				if (weaponName != "MRO-A Launcher") {
					PlayerPrefs.SetInt ("Weapon_BulletsPerClip_" + weaponName, PlayerPrefs.GetInt ("Weapon_BulletsPerClip_" + weaponName, 0) + 1);
				}
			PlayerPrefs.SetInt("Weapon_Ammo_"+weaponName, PlayerPrefs.GetInt("Weapon_Ammo_"+weaponName, 0)+1);
			PlayerPrefs.SetInt("Weapon_Range_"+weaponName, PlayerPrefs.GetInt("Weapon_Range_"+weaponName, 0)+2);
			PlayerPrefs.SetInt("Weapon_Damage_"+weaponName, PlayerPrefs.GetInt("Weapon_Damage_"+weaponName, 0)+3);
			Debug.Log (weaponName);
			Upgrade_Bar_Info ();
			PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash", 1500) - price);
			Msg_Sucessful ();
			Main.Instance.Play_Sound ();
		} else {
			Msg_Failed ();
			Main.Instance.Play_Sound ();
		}
		// Hides all upgrade controls; Check_Weapon_Status then shows them again if the item is
		// still below level 3.
		Wepon_Upgrade_Btn.SetActive (false);
		Hide_Upgrade_Bar_Info ();
		Weapon_Upgrade_Price.SetActive (false);
		Check_Weapon_Status (weaponName);
		Update_Cash ();
	}


	void Update () {
	}
	/// <summary>
	/// Shows only panel i, then picks and displays the item to show in it.
	/// </summary>
	public void Weapon_Selection_Pressed(int i){

		foreach (GameObject g in Weapon_Selection_Panels) {
			g.SetActive (false);
		}
		Weapon_Selection_Panels [i].SetActive (true);
		Assign_Weapons_toPanels (i);
		Main.Instance.Play_Sound ();
	}

	/// <summary>
	/// Shows only model i and records it as the current slot. Throwable tags get their own layout
	/// with a stock count and a buy button that hides at a cap: 5 for grenades and rockets, whose
	/// counts default to 2, and 2 for C-40 and MOLOTOV, which default to 0.
	/// </summary>
	public void Weapon_Pressed(int i){
		
		foreach (GameObject g in Weapon_Models) {
			g.SetActive (false);
		}

		if (Weapon_Models [i].tag == "Grenades" || Weapon_Models [i].tag == "RPGS" || Weapon_Models [i].tag == "Explosives") {
			W_Tag = Weapon_Models [i].tag;
			Weapon_Status_Btn.SetActive (false);
			if (Weapon_Models [i].name == "MK-2 Grenade" || Weapon_Models [i].name == "ROCKET" || Weapon_Models [i].name == "C-40" || Weapon_Models [i].name == "MOLOTOV") {
				if (Weapon_Models [i].name == "MK-2 Grenade") {
					Gernade_Count.text = "Grenade Count : " + PlayerPrefs.GetInt ("Grenades_Count", 2).ToString ();
					Weapon_Status.text = "Price : " + Weapon_Prices [i].ToString ();

					if (PlayerPrefs.GetInt ("Grenades_Count", 2) >= 5) {
						Grenade_Buy_Btn.SetActive (false);
					} else {
						Grenade_Buy_Btn.SetActive (true);
					}
				} else if (Weapon_Models [i].name == "ROCKET") {
					Gernade_Count.text = "RPG Count : " + PlayerPrefs.GetInt ("RPG_Count", 2).ToString ();
					Weapon_Status.text = "Price : " + Weapon_Prices [i].ToString ();
					if (PlayerPrefs.GetInt ("RPG_Count", 2) >= 5) {
						Grenade_Buy_Btn.SetActive (false);
					} else {
						Grenade_Buy_Btn.SetActive (true);
					}
				}  else if (Weapon_Models [i].name == "C-40") {
					Gernade_Count.text = "C-40 Count : " + PlayerPrefs.GetInt ("C-40_Count").ToString ();
					Weapon_Status.text = "Price : " + Weapon_Prices [i].ToString ();
					if (PlayerPrefs.GetInt ("C-40_Count") >= 2) {
						Grenade_Buy_Btn.SetActive (false);
						print ("I am in");
					} else {
						Grenade_Buy_Btn.SetActive (true);
					}
				}  else if (Weapon_Models [i].name == "MOLOTOV") {
					Gernade_Count.text = "MOLOTOV Count : " + PlayerPrefs.GetInt ("M_Count").ToString ();
					Weapon_Status.text = "Price : " + Weapon_Prices [i].ToString ();
					if (PlayerPrefs.GetInt ("M_Count") >= 2) {
						Grenade_Buy_Btn.SetActive (false);
					} else {
						Grenade_Buy_Btn.SetActive (true);
					}
				}
				Wepon_Upgrade_Btn.SetActive (false);
				Weapon_Upgrade_Price.SetActive (false);
				Hide_Upgrade_Bar_Info ();
			} else {
				W_Tag = "Grenades";
				Gernade_Count.text = string.Empty;
				Grenade_Buy_Btn.SetActive (false);
				Weapon_Status.text = "STATUS : NOT AVAILABLE";
				Wepon_Upgrade_Btn.SetActive (false);
				Hide_Upgrade_Bar_Info ();
			}
			Weapon_Status_Btn.SetActive (false);
			Weapon_Btn_Text.text = string.Empty;

		} else {
			W_Tag = string.Empty;
			Gernade_Count.text = string.Empty;
			Wepon_Upgrade_Btn.SetActive (false);
			Hide_Upgrade_Bar_Info ();
			Grenade_Buy_Btn.SetActive (false);
			Weapon_Upgrade_Price.SetActive (false);
		}

		Weapon_Models [i].SetActive (true);
		Weapon_Price_Index = i;
		if (Main.Instance) {
			Main.Instance.Play_Sound ();
		}
	}

	/// <summary>
	/// Buys one unit of the shown throwable at its slot price, adds 1 to its count and hides the
	/// buy button at the cap; for example, Grenades_Count 4 becomes 5 and the button hides. Cash is
	/// deducted before the name is checked.
	/// </summary>
	public void Buy_Grenade_RPG(){
		
		if (Weapon_Prices [Weapon_Price_Index] <= PlayerPrefs.GetInt ("Cash", 1500)) {
			PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash", 1500) - Weapon_Prices [Weapon_Price_Index]);
			if (W_Name == "MK-2 Grenade") {
				PlayerPrefs.SetInt ("Grenades_Count", PlayerPrefs.GetInt ("Grenades_Count", 2) + 1);

				Gernade_Count.text = "Grenade Count : " + PlayerPrefs.GetInt ("Grenades_Count", 2).ToString ();

				if (PlayerPrefs.GetInt ("Grenades_Count", 2) >= 5) {
					Grenade_Buy_Btn.SetActive (false);
				}
			} else if (W_Name == "ROCKET") {
				PlayerPrefs.SetInt ("RPG_Count", PlayerPrefs.GetInt ("RPG_Count", 2) + 1);
				Gernade_Count.text = "RPG Count : " + PlayerPrefs.GetInt ("RPG_Count", 2).ToString ();
				print ("123");
				if (PlayerPrefs.GetInt ("RPG_Count", 2) >= 5) {
					Grenade_Buy_Btn.SetActive (false);
				}
			} 
			else if (W_Name == "C-40") {
				PlayerPrefs.SetInt ("C-40_Count", PlayerPrefs.GetInt ("C-40_Count")+ 1);
				Gernade_Count.text = "C-40 Count : " + PlayerPrefs.GetInt ("C-40_Count").ToString ();
				if (PlayerPrefs.GetInt ("C-40_Count") >= 2) {
					Grenade_Buy_Btn.SetActive (false);
				}
			} 
			else if (W_Name == "MOLOTOV") {
				PlayerPrefs.SetInt ("M_Count", PlayerPrefs.GetInt ("M_Count")+ 1);
				Gernade_Count.text = "MOLOTOV Count : " + PlayerPrefs.GetInt ("M_Count").ToString ();
				if (PlayerPrefs.GetInt ("M_Count") >= 2) {
					Grenade_Buy_Btn.SetActive (false);
				}
			}
			Msg_Sucessful ();
		} else {
			Msg_Failed ();
		}	
		Update_Cash ();
		Main.Instance.Play_Sound ();
	}
	/// <summary>
	/// Records s as W_Name and titles the panel; the status layout runs only when W_Tag, set by the
	/// preceding Weapon_Pressed, is not a throwable tag. The bar fill uses the same 40% per level
	/// rule as Upgrade_Bar_Info.
	/// </summary>
	public void Weapon_NametoShow(string s){
		
		if (W_Tag != "Grenades" && W_Tag != "RPGS" && W_Tag != "Explosives") {
			Check_Weapon_Status(s);
			Grenade_Buy_Btn.SetActive (false);
			Gernade_Count.text = string.Empty;
		}

		Weapon_Title.text = s;
		W_Name = s;
		Upgrade_Bar.fillAmount = (PlayerPrefs.GetInt("Weapon_Upgrade_"+W_Name)*40)/100f;
	}

	/// <summary>
	/// Store callback for non-consumable products: the five listed weapons become Purchased and are
	/// redrawn, and every name, listed or not, ends with the success message.
	/// </summary>
	public void INAPP_Purchased(string Name){
		switch (Name) {
		case "Ads Removed":
			break;
		case "Levels Unlocked":
			break;
		default:
			switch (Name) {
			case "REMINGTON-1100 SHOTGUN":
				PlayerPrefs.SetString ("Status: " + Name, "Purchased");
				Check_Weapon_Status (Name);
				break;
			case "AK-47 Assault Rifle":
				PlayerPrefs.SetString ("Status: " + Name, "Purchased");
				Check_Weapon_Status(Name);
				break;
			case "M4-A1 Assault Rifle":
				PlayerPrefs.SetString ("Status: " + Name, "Purchased");
				Check_Weapon_Status(Name);
				break;
			case "AK-9 Rifle":
				PlayerPrefs.SetString ("Status: " + Name, "Purchased");
				Check_Weapon_Status(Name);
				break;
			case "MRO-A Launcher":
				PlayerPrefs.SetString ("Status: " + Name, "Purchased");
				Check_Weapon_Status(Name);
				break;
			}
			break;
		}
		Msg_Sucessful ();

	}
	/// <summary>
	/// Store callback for consumables. Armor and medkits become Purchased and AR, MD and the panel
	/// are resynced; grenades and rockets add 2 each, so 3 grenades become 5 and the buy button
	/// hides; Weapon_Upgrade applies the same stat increments as Upgrade_Weapon to W_Name without
	/// charging cash.
	/// </summary>
	public void INAPP_Consumed(string Name){

		if (Name != null) {
				switch (Name) {
				case "AR-1 (20% - Bullet Damage)":
				case "AR-2 (40% - Bullet Damage)":
				case "AR-3 (50% - Bullet Damage)":
				case "MD-1 (25% Health Recovery)":
				case "MD-2 (50% Health Recovery)":
				case "MD-3 (75% Health Recovery)":
					PlayerPrefs.SetString ("Status: " + Name, "Purchased");
					Check_Armor ();
					Check_Medikit ();
					Check_Weapon_Status (W_Name);
					break;
				case "MK-2 Grenade":
					PlayerPrefs.SetInt ("Grenades_Count", PlayerPrefs.GetInt ("Grenades_Count", 2) + 2);
					Gernade_Count.text = "Grenade Count : " + PlayerPrefs.GetInt ("Grenades_Count", 2).ToString ();
					if (PlayerPrefs.GetInt ("Grenades_Count", 2) >= 5) {
						Grenade_Buy_Btn.SetActive (false);
					}
					break;
				case "ROCKET":

					PlayerPrefs.SetInt ("RPG_Count", PlayerPrefs.GetInt ("RPG_Count", 2) + 2);
					Gernade_Count.text = "RPG Count : " + PlayerPrefs.GetInt ("RPG_Count", 2).ToString ();
					if (PlayerPrefs.GetInt ("RPG_Count", 2) >= 5) {
						Grenade_Buy_Btn.SetActive (false);
					}
					break;
				case "Weapon_Upgrade":
					PlayerPrefs.SetInt ("Weapon_Upgrade_" + W_Name, PlayerPrefs.GetInt ("Weapon_Upgrade_" + W_Name, 0) + 1);
					if (W_Name != "MRO-A Launcher") {
						PlayerPrefs.SetInt ("Weapon_BulletsPerClip_" + W_Name, PlayerPrefs.GetInt ("Weapon_BulletsPerClip_" + W_Name, 0) + 1);
					}
					PlayerPrefs.SetInt("Weapon_Ammo_"+W_Name, PlayerPrefs.GetInt("Weapon_Ammo_"+W_Name, 0)+1);
					PlayerPrefs.SetInt("Weapon_Range_"+W_Name, PlayerPrefs.GetInt("Weapon_Range_"+W_Name, 0)+2);
					PlayerPrefs.SetInt("Weapon_Damage_"+W_Name, PlayerPrefs.GetInt("Weapon_Damage_"+W_Name, 0)+3);
					Debug.Log (W_Name);
					Upgrade_Bar_Info ();
					Wepon_Upgrade_Btn.SetActive (false);
					Hide_Upgrade_Bar_Info ();
					Weapon_Upgrade_Price.SetActive (false);
					Check_Weapon_Status (W_Name);
					break;
				}

		}
		Main.Instance.Play_Sound ();
		Msg_Sucessful ();
	}
	/// <summary>
	/// Shared result popup used by every purchase path; Close_Msg hides it again.
	/// </summary>
	public void Msg_Sucessful(){
		MSG_PANEL.SetActive (true);
		Msg_Title.text = "CONGRATULATIONS";
		Msg_Txt.text = "PURCHASE SUCCESSFUL!";
	}
	public void Msg_Failed(){
		MSG_PANEL.SetActive (true);
		Msg_Title.text = "UNSUCCESSFUL";
		Msg_Txt.text = "SORRY, NOT ENOUGH CASH OR INAPP PURCHASE FAILED!";
	}
	public void Close_Msg(){
		MSG_PANEL.SetActive (false);
		Main.Instance.Play_Sound ();
	}
}
