/*
 * Reaches a shop row's parts by child position, not by name, so the prefab's child order is a
 * precondition: child 0 holds the logo and attention images, then 1 title, 2 produce, 3 amount, 4
 * gold button, 5 crystal button, 6 ads button and 7 free button. SetAcetiveFree and SetAcetiveBuy
 * switch the row between its free and paid layouts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopElem : MonoBehaviour {

    public Image GetLogo() {
        return transform.GetChild(0).GetChild(0).GetComponent<Image>();
    }

    public Image GetAttention() {
        return transform.GetChild(0).GetChild(1).GetComponent<Image>();
    }
    
    public Text GetTitle() {
        return transform.GetChild(1).GetComponent<Text>();
    }

    public Text GetAmount() {
        return transform.GetChild(3).GetComponent<Text>();
    }

    public Text GetProduce() {
        return transform.GetChild(2).GetComponent<Text>();
    }
    
    public Text GetPrice() {
        // Takes the first Text on the gold button or any of its descendants as the price label.
        return transform.GetChild(4).GetComponentInChildren<Text>();
    }
    
    public Text GetCrystalPrice() {
        return transform.GetChild(5).GetComponentInChildren<Text>();
    }

    public Button GetGoldButton() {
        return transform.GetChild(4).GetComponent<Button>();
    }

    public Button GetCrystalButton() {
        return transform.GetChild(5).GetComponent<Button>();
    }

    public Button GetAdsButton() {
        return transform.GetChild(6).GetComponent<Button>();
    }

    public Button GetFreeButton() {
        return transform.GetChild(7).GetComponent<Button>();
    }
    
    public void SetAcetiveFree() {
        // Free mode hides the amount, both price buttons and the ads button, shows only the free
        // button, and makes the row background opaque white.
        transform.GetChild(5).gameObject.SetActive(false);
        transform.GetChild(4).gameObject.SetActive(false);
        transform.GetChild(3).gameObject.SetActive(false);
        transform.GetChild(6).gameObject.SetActive(false);
        transform.GetChild(7).gameObject.SetActive(true);
        
        GetComponent<Image>().color = Color.white;
    }
    
    public void SetAcetiveBuy() {
        // Buy mode shows the amount and both price buttons and hides the free button; child 6, the
        // ads button, keeps whatever state it had, and the background becomes fully transparent.
        transform.GetChild(5).gameObject.SetActive(true);
        transform.GetChild(4).gameObject.SetActive(true);
        transform.GetChild(3).gameObject.SetActive(true);
        transform.GetChild(7).gameObject.SetActive(false);

        GetComponent<Image>().color = new Color(1, 1, 1, 0);
    }
}
