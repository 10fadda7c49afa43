/*
 * Shows the final stats.score on a full-width label, with a button that loads the scene at build
 * index 1.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class winscreen : MonoBehaviour
{
    public GUIStyle customGuiStyle;

    public virtual void Start () {
    }

    public virtual void Update () {
    }

    public virtual void OnGUI () {
        GUI.Label(new Rect(0, 100, Screen.width, 300), "Congratulations!\nYou've destroyed the universe.\n \nYour score is:\n\n" + stats.score, customGuiStyle);
        if(GUI.Button(new Rect(0, 450, Screen.width, Screen.width), "> Back to menu <", customGuiStyle)) {
            Application.LoadLevel(1);
        }
    }
}
