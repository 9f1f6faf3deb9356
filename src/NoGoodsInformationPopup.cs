/*
 * Scale-in popup that shows one message; SetText translates the given key through Localizator and
 * writes the result into the text field.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class NoGoodsInformationPopup : ScaleGrowUpAnimationPopup
{
    [Header("Settings of popup window")]
    [SerializeField] private Text informationText;

    public void SetText(string key)
    {
        informationText.text = Localizator.Translate(key);
    }
}
