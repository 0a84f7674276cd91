/*
 * Teleports a Player-tagged object sideways to another mirror's x position once it passes this
 * mirror's x inside the trigger. It then flashes a light at the player's height for 1.4 seconds.
 * The Left flag picks which side counts as passing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MirrorTransformPosToAnotherMirrorBehaviour : MonoBehaviour
{
    public GameObject TransformOtherMirror;
    /// <summary>
    /// When false, the teleport fires if the player is right of this mirror; when true, it fires if
    /// the player is left of it.
    /// </summary>
    public bool Left;

    public GameObject Light;
    // Start is called before the first frame update
    void Start()
    {
        Light.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerStay2D(Collider2D hit)
    {
        
        if(hit.gameObject.tag == "Player" &&Left==false){
     

            if (hit.gameObject.transform.position.x > this.transform.position.x)
            {
               // The light keeps its own x and z and takes only the player's height. The teleport
               // changes only x, so y is the same before and after.
               Light.transform.position = new Vector3(Light.transform.position.x,hit.transform.position.y,Light.transform.position.z);
                hit.gameObject.transform.position = new Vector3(TransformOtherMirror.transform.position.x, hit.gameObject.transform.position.y, hit.gameObject.transform.position.z);
                StartCoroutine(Shinning());
            }
        }
        if (hit.gameObject.tag == "Player" && Left==true)
        {


            if (hit.gameObject.transform.position.x < this.transform.position.x)
            {
                Light.transform.position = new Vector3(Light.transform.position.x, hit.transform.position.y, Light.transform.position.z);
                hit.gameObject.transform.position = new Vector3(TransformOtherMirror.transform.position.x, hit.gameObject.transform.position.y, hit.gameObject.transform.position.z);
                StartCoroutine(Shinning());
            }
        }
    }
    /// <summary>
    /// Turning an active light off before on restarts its activation, then it stays on for 1.4
    /// seconds. Each teleport starts its own coroutine.
    /// </summary>
    IEnumerator Shinning()
    {
        if(Light.activeSelf == true)
        {
            Light.SetActive(false);
        }
        Light.SetActive(true);
        yield return new WaitForSeconds(1.4f);
        Light.SetActive(false);
    }
}
