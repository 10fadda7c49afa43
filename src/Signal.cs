/*
 * Keeps a LineRenderer's start point on this object and turns the line on while show is set,
 * looking up target by the Finish tag each frame.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Signal : MonoBehaviour
{
    public GameObject target;
    public bool show;

    public virtual void Start () {
        target = GameObject.FindWithTag("Finish");
    }

    public virtual void Update () {
        target = GameObject.FindWithTag("Finish");
        LineRenderer line = GetComponent<LineRenderer>();
        line.SetPosition(0, transform.position);
        
        if(show){
            line.enabled = true;
        }
    }
}
