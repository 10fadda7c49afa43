/*
 * Turns a clicked station into a menu where the player spends stats.monie on a donation of 5, 10
 * or 25. Each accepted donation replaces the station with a random prefab from the matching array
 * and destroys the station, so one station serves one purchase. activee links the mouse handler to
 * OnGUI, which draws nothing until it is set.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SpaceStation : MonoBehaviour
{
    public bool activee = false;
    public GUIStyle customGuiStyle;
    public Transform five;
    public Transform[] possiblefive;
    public Transform SelectedTenPrefab;
    public Transform[] possibleten;
    public Transform twentyfive;
    public Transform[] possibletwentyfive;

    public virtual void OnMouseUp () {
        activee = true;
    }

    public virtual void OnGUI () {
        if(activee) {
            GUI.backgroundColor = Color.gray;
            // This full-screen label is drawn first so the text and buttons sit on top of it.
            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), " ", customGuiStyle);
            GUI.backgroundColor = Color.white;
            GUI.Label(new Rect((Screen.width * 0.5F), 200, 0, 0), "Welcom to cthulhu's station, \n how many souls would you like to donate?", customGuiStyle);
            if(GUI.Button(new Rect((((Screen.width * 0.5F) - 25)), (((Screen.height * 0.5F) - 150)), 50, 50), "X", customGuiStyle)) {
                activee = false;
            }
            
            // The three buttons share x = width/2 - 100 and step down by 75. On a 1280 by 720
            // screen the 5 button spans x 540 to 740 at y 285.
            if(GUI.Button(new Rect((((Screen.width * 0.5F) - 100)), (((Screen.height * 0.5F) - 75)), 200, 50), "5", customGuiStyle)) {
                // The check > 4 lets a balance of exactly 5 through, and 10 and 25 use > 9 and >
                // 24 in the same way.
                if(stats.monie > 4) {
                    stats.monie = stats.monie - 5;
                    // Integer Random.Range excludes the upper bound, so any index from 0 to Length
                    // - 1 can be picked.
                    five = possiblefive[Random.Range(0, (possiblefive).Length)];
                    Instantiate(five, transform.position, transform.rotation);
                    Destroy(gameObject);
                }
            }
            if(GUI.Button(new Rect((((Screen.width * 0.5F) - 100)), ((Screen.height * 0.5F)), 200, 50), "10", customGuiStyle)) {
                if(stats.monie > 9) {
                    stats.monie = stats.monie - 10;
                    SelectedTenPrefab = possibleten[Random.Range(0, (possibleten).Length)];
                    Instantiate(SelectedTenPrefab, transform.position, transform.rotation);
                    Destroy(gameObject);
                }
            }

            if(GUI.Button(new Rect((((Screen.width * 0.5F) - 100)), (((Screen.height * 0.5F) + 75)), 200, 50), "25", customGuiStyle)) {
                if(stats.monie > 24) {
                    stats.monie = stats.monie - 25;
                    twentyfive = possibletwentyfive[Random.Range(0, (possibletwentyfive).Length)];
                    Instantiate(twentyfive, transform.position, transform.rotation);
                    Destroy(gameObject);
                }
            }
        }
    }
}
