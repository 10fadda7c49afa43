/*
 * Drives a projectile flat along its facing at a fixed speed. On its first collision it spawns
 * Explosion with a random yaw and removes itself.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MoveForward : MonoBehaviour
{
    public System.Int32 speed = 10;
    public Transform Explosion;

    public virtual void Start () {
    }

    public virtual void Update () {
        // Clearing the x and z parts leaves only the y and w components, the ones for a turn about
        // the vertical axis, and y is pinned to 0.5 below in the same way.
        Quaternion rotation = transform.rotation;
        rotation.x = 0;
        rotation.z = 0;
        transform.rotation = rotation;
        Vector3 position = transform.position;
        position.y = 0.5f;
        transform.position = position;
        rigidbody.velocity = transform.forward * speed;
        // Requests removal two seconds out, so a shot that hits nothing still goes away.
        Destroy(gameObject, 2);
    }

    public virtual void OnCollisionEnter (UnityEngine.Collision collision) {
        Instantiate(Explosion, transform.position, Quaternion.Euler(0, Random.Range(0f, 360f), 0));
        Destroy(gameObject);
    }
}
