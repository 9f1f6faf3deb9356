using UnityEngine;

[System.Serializable]
public class CatDBItem
{
    [HideInInspector]
    public int IdUniverse = 0;

    public int IdRegion = 0;                // ID региона, в котором будет обитать
    public Sprite CatSprite = null;         // Спрайт кота.
    public string Name = null;           // Имя кота
    public string Description = null;    // Описание кота.
    public bool IsRobotic = false;           // Флаг - робот ли кот
    public int PriceDiamond = 0;            // Цена покупки кота за алмазы
    public float CoinPerSecond = 0f;          // КОЛ-во монет в секунду, которые генерит кот
    public float Meters = 0f;                 // Прирост высоты, который дает кот
    public float ScaleFactor = 1f;            // Коэфициент уменьшения кота при отображении
}
