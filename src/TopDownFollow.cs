/*
 * Holds this object at a fixed offset above and behind target and aims it there; a target at the
 * origin puts it at (0, 20, -15).
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TopDownFollow : MonoBehaviour
{
    public System.Single height = 20F;
    public System.Single distance = 15F;
    public Transform target;

    public virtual void Update () {
        transform.position = target.position + new Vector3(0, height, -distance);
        transform.LookAt(target.position);
    }
}
