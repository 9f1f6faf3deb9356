/*
 * Serializable pair of currency type and amount, editable in the Unity inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class Money
{
    public TypeMoney Type;
    public float Number;
}
