/*
 * Steps the player through the tutorial by rewriting one UI Text, based on distances to the sun
 * and planets and on how many children galaxy has left. atSecondStage and atThirdStage carry
 * progress between frames. When several checks match in one frame, the last one sets the text.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class tutorial : MonoBehaviour
{
    public Transform textbox;
    public Transform galaxy;
    public bool atSecondStage = false;
    public bool atThirdStage = false;
    public Transform warp;
    public Transform planet1;
    public Transform planet2;
    public Transform sun;
    private MonoBehaviour script;

    public virtual IEnumerator Start () {
        // Start runs as a coroutine, so the first hint appears two seconds after load.
        yield return new WaitForSeconds(2);
        UnityEngine.UI.Text txt = (UnityEngine.UI.Text) textbox.GetComponent(typeof(UnityEngine.UI.Text));
        txt.text = "Hold to move - Tap to shoot          Follow the blue line to get to plannets";
    }

    public virtual void Update () {
        UnityEngine.UI.Text txt = (UnityEngine.UI.Text) textbox.GetComponent(typeof(UnityEngine.UI.Text));

        if(galaxy.childCount == 0) {
            txt.text = "Go back to the sun to finish the tutorial.";
            Instantiate(warp, new Vector3(0, 0, 0), Quaternion.identity);
            // Disabling this component stops Update, so the warp is spawned once.
            script = (MonoBehaviour) GetComponent("tutorial");
            script.enabled = false;
        }

        // This runs before atSecondStage is set below, so reaching the sun takes effect from the
        // next frame on.
        if(atSecondStage && Vector3.Distance(sun.position, transform.position) < 17) {
            txt.text = "Destroy all the planets!";
            atSecondStage = false;
            atThirdStage = true;
        }

        if(galaxy.childCount == 1 && !atThirdStage) {
            atSecondStage = true;
        }

        if(Vector3.Distance(sun.position, transform.position) > 17 && atSecondStage) {
            txt.text = "Follow the orange glow in the background to get back to the sun.";
        }

        // The planet reference tests false once that planet is destroyed, which skips its hint.
        if(planet1 && Vector3.Distance(planet1.position, transform.position) < 17 && !atSecondStage) {
            txt.text = "Shoot all enemy's to destroy the planet and get loot.";
        }

        if(planet2 && Vector3.Distance(planet2.position, transform.position) < 17 && !atSecondStage) {
            txt.text = "Shoot all enemy's to destroy the planet and get loot.";
        }
    }
}
