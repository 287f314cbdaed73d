/*
 * Sends ad and store requests and applies their results. Ads show only while the Ads_Removed
 * preference is 0. A paid purchase updates preferences and the menu or shop according to its
 * product id. Callbacks reach Main and Weapon_Purchase through their Instance fields.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class Integration_Manager : MonoBehaviour {

	public static Integration_Manager Instance;

	void Start () {
		// A destroyed earlier copy compares equal to null, so the copy in a newly loaded scene
		// takes over; a live first copy keeps the field.
		if (Instance == null) {
			Instance = this;
		}
	}

	// Removing the ads stops every interstitial and banner.
	void Show_Ad (string Network, string Placement) {
		// The preference is read on every call, so a removal takes effect at once.
		if (PlayerPrefs.GetInt ("Ads_Removed", 0) == 0) {
			Advertisement.Show (Network, Placement);
		}
	}

	public void Unity_First () {
		Show_Ad ("Unity", "interstitial");
	}

	public void Admob_First () {
		Show_Ad ("AdMob", "interstitial");
	}

	public void CB_First () {
		Show_Ad ("Chartboost", "interstitial");
	}

	public void Show_Banner () {
		Show_Ad ("AdMob", "banner");
	}

	public void Hide_Banner () {
		Advertisement.Hide ("AdMob", "banner");
	}

	// A rewarded video watched to the end gives the weapon shown in the shop one upgrade level.
	public void REWARDED_VIDEO () {
		Advertisement.Show ("Unity", "rewardedVideo", result => {
			if (result == ShowResult.Finished) {
				Weapon_Purchase.Instance.INAPP_Consumed ("Weapon_Upgrade");
			}
		});
	}

	public void Purchase (string SKU) {
		Store.Purchase (SKU, () => {
			switch (SKU) {
			case "remove_ads":
				PlayerPrefs.SetInt ("Ads_Removed", 1);
				Main.Instance.RA_DISABLE ();
				Weapon_Purchase.Instance.INAPP_Purchased ("Ads Removed");
				break;
			case "unlock_levels":
				// The saved count and Main.Level_No both get 9, so the current menu and later runs
				// agree.
				PlayerPrefs.SetInt ("Unlocked_Levels", 9);
				Main.Instance.Level_No = 9;
				Main.Instance.UL_DISABLE ();
				Weapon_Purchase.Instance.INAPP_Purchased ("Levels Unlocked");
				break;
			case "unlock_weapons":
				Weapon_Purchase.Instance.Purchase_All_Weapons ();
				break;
			default:
				// Any other product id counts as the weapon now titled in the shop.
				Weapon_Purchase.Instance.INAPP_Purchased (Weapon_Purchase.Instance.Weapon_Title.text);
				break;
			}
		}, Weapon_Purchase.Instance.Msg_Failed);
	}

	public void consume (string productId) {
		// This uses the same payment path, but success consumes the item shown in the shop rather
		// than marking it bought.
		Store.Purchase (productId, () => Weapon_Purchase.Instance.INAPP_Consumed (Weapon_Purchase.Instance.Weapon_Title.text), Weapon_Purchase.Instance.Msg_Failed);
	}
}
