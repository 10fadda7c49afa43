/*
 * Populates a system around this sun over its first frames. It adds one random planet per frame
 * under Defence until amound reaches zero, and places one or two loose stations. Once Defence has
 * no children left, the sun explodes and takes extra with it.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class Sun : MonoBehaviour
{
    public Transform[] possibleLeft;
    public Transform possible;
    public System.Int32 amound = 3;
    public Transform[] possibleStationLeft;
    public Transform possibleStation;
    public System.Int32 amoundStation = 3;
    public Transform Defence;
    public Transform Explosion;
    public Transform extra;

    public virtual void Start () {
        // Integer Random.Range excludes the top value, so this yields 1 or 2 stations.
        amoundStation = Random.Range(1, 3);
    }

    public virtual void Update () {
        if(amound > 0) {
            possible = possibleLeft[Random.Range(0, (possibleLeft).Length)];
            // Offsets run from -50 to 49 on x and z, with each planet at height 1.
            Transform planet = (Transform) Instantiate(possible, new Vector3(transform.position.x + Random.Range(-50, 50), 1, transform.position.z + Random.Range(-50, 50)), Quaternion.Euler(0, 180, 0));
            planet.parent = Defence;
            amound--;
        }

        if(amoundStation > 0) {
            possibleStation = possibleStationLeft[Random.Range(0, (possibleStationLeft).Length)];
            Instantiate(possibleStation, new Vector3(transform.position.x + Random.Range(-50, 50), 1, transform.position.z + Random.Range(-50, 50)), Quaternion.Euler(0, 180, 0));
            amoundStation--;
        }
        
        // Spawning runs before this check, so on the first frame the new planet already counts as
        // a child.
        if(Defence.childCount == 0) {
            Instantiate(Explosion, transform.position, transform.rotation);
            Destroy(extra.gameObject);
            Destroy(gameObject);
        }
    }
}
