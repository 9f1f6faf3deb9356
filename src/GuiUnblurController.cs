/*
 * Moves the money-information element between a separate unblur canvas and its default parent;
 * GuiController moves it to the unblur canvas when some popups open and moves it back when a
 * popup's blur changes.
 */
using UI.RainbowEffect;
using UnityEngine;

public class GuiUnblurController : MonoBehaviour
{
    [SerializeField]
    Transform unblurCanvas;
    [SerializeField]
    Canvas canvas;
    [SerializeField]
    UnblurUiElement moneyInformation;
    public void Init()
    {
        moneyInformation.Init();
    }

    public void SetUnblurMoneyInformation()
    {
        moneyInformation.SetNewParent(unblurCanvas);
    }

    public void RefreshMoneyPanelState()
    {
        // Writes the current sorting order back unchanged; GuiController calls this right after
        // moving the money panel for the offer popup.
        canvas.sortingOrder = canvas.sortingOrder;
    }

    public void SetBlurMoneyInformation()
    {
        moneyInformation.SetDefaultParent();
    }
}
