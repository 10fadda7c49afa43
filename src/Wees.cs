/*
 * Once every child of this object is gone, spawns warp at the world origin if one is set, then
 * removes itself.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Wees : MonoBehaviour
{
    public Transform warp;

    public virtual void Start () {
    }

    public virtual void Update () {
        if(transform.childCount == 0) {
            if(warp) {
                Instantiate(warp, new Vector3(0, 0, 0), Quaternion.identity);
            }
            Destroy(gameObject);
        }
    }
}
