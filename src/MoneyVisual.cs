/*
 * Shows a money amount with a currency icon. It also provides a shared tween that counts several
 * such displays between their values at once. DataForAnimateValues pairs a display with its start
 * and end value, and GetLerpTextTween drives all pairs from one 0-to-1 tween.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameData;
using UnityEngine;
using UnityEngine.UI;
using System;

[ExecuteInEditMode]
public class MoneyVisual : MonoBehaviour
{
    [SerializeField]
    private Sprite coinSprite;
    [SerializeField]
    private Sprite diamondSprite;
    [SerializeField]
    private Image icoMoney;
    [SerializeField]
    private Text valueMoney;

    public void SetColorText(Color color)
    {
        valueMoney.color = color;
    }

    public void SetValue(string value, Color? colorText = null)
    {
        valueMoney.text = value;
        // Passing no color resets the text to white, so callers that want to keep a color must
        // pass it again.
        valueMoney.color = colorText == null ? Color.white : colorText.Value;
    }

    public void SetValue(int value, Color? colorText = null)
    {
        // Groups thousands with a space, e.g. 1234567 becomes 1 234 567.
        valueMoney.text = string.Format(new System.Globalization.NumberFormatInfo { NumberGroupSeparator = " " }, "{0:#,0}", value);
        valueMoney.color = colorText == null ? Color.white : colorText.Value;
    }

    public void SetMoneyType(TypeMoney typeMoney, bool showIco = true)
    {
        icoMoney.sprite = GetNeedSprite(typeMoney);
        // Hiding sets alpha to 0 while the Image stays enabled. A type without a matching case
        // gets a null sprite.
        icoMoney.color = icoMoney.color.SetAlpha(showIco ? 1f : 0f);
    }

    private Sprite GetNeedSprite(TypeMoney typeGoods)
    {
        switch (typeGoods)
        {
            case TypeMoney.Diamond:
                return diamondSprite;
            case TypeMoney.Coin:
                return coinSprite;
        }
        return null;
    }

    public static Tween GetLerpTextTween(float time, List<DataForAnimateValues> data, Action<float> stepMethod = null)
    {
        List<DataForAnimateValues> localData    = data;
        Action<float> localStepMethod           = stepMethod != null ? stepMethod : delegate(float value) { };
        // Each update first runs the optional callback, then sets every display to the floored
        // lerp of its range, e.g. 100 to 0 at 0.25 shows 75. The display's current color is passed
        // along so SetValue does not reset it to white.
        return DOVirtual.Float(0f, 1f, time, delegate(float value)
        {
            localStepMethod(value);
            for (int i = 0; i < data.Count; i++)
            {
                localData[i].moneyVisual.SetValue(Mathf.FloorToInt(Mathf.Lerp(localData[i].ValueFrom, localData[i].ValueTo, value)), localData[i].moneyVisual.valueMoney.color);
            }
        });
    }
}

public struct DataForAnimateValues
{
    public MoneyVisual moneyVisual;
    public float       ValueFrom;
    public float       ValueTo;
    /// <summary>
    /// ValueTo defaults to 0, so an entry built with only a start value counts down to zero.
    /// </summary>
    public DataForAnimateValues(MoneyVisual visual, float valueFrom, float valueTo = 0)
    {
        this.moneyVisual = visual;
        this.ValueFrom = valueFrom;
        this.ValueTo = valueTo;
    }
}
