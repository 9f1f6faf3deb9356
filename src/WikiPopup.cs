/*
 * Builds a button for every cat in the current universe, marks those below the opened count as
 * open, and wires each one to PressYes. Close stores the scroll panel's vertical position in a
 * static field and Init restores it, so reopening the list returns to the same place.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class WikiPopup : FallAnimationPopup
{
    [Header("Settings of popup window")]
    [SerializeField] private GameObject wikiCatButtonPrefab;
    [SerializeField] private Transform parentForCatButtons;
    [SerializeField] private Text openText;

    private static float lastYPositionOfScrollPanel;

    private RectTransform scrollPanel;
    
    
    protected override void Init()
    {
        base.Init();
        
        scrollPanel = parentForCatButtons.GetComponent<RectTransform>();
        scrollPanel.anchoredPosition = scrollPanel.anchoredPosition.SetY(lastYPositionOfScrollPanel);
        
        CatDBItem[] cats = CatsAndUniversesDB.GetAllCatInfos(PlayerData.PlayerProgressData.GetActualUniverse);
        int openedCats = Mathf.Clamp(PlayerData.PlayerProgressData.GetCountOpenedCats(), 0, cats.Length);
        for (int i = 0; i < cats.Length; i++)
        {
            Transform catButton = Instantiate(wikiCatButtonPrefab, parentForCatButtons).transform;
            catButton.localScale = Vector3.one;
            WikiCatButtonScript script = catButton.GetComponent<WikiCatButtonScript>();
            bool isOpen= i < openedCats;
            script.Init(i, isOpen, PressYes);
            // The label shows the opened count over the total, such as 3/12 after the translated
            // word. It is set only when there is at least one cat.
            openText.text = $"{Localizator.Translate("open", SystemLanguage.Unknown)} {openedCats}/{cats.Length}";
        }
    }

    public override void Close()
    {
        base.Close();
        lastYPositionOfScrollPanel = scrollPanel.anchoredPosition.y;
    }
}
