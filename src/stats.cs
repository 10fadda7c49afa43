/*
 * Holds monie, spent as souls, and score in static fields that Engine.Reset leaves alone.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class stats : MonoBehaviour
{
    public static System.Int32 monie;
    public static System.Int32 score;
}
