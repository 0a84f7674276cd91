using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary> this is a sub script of Electrics, this script is for the electricity come near the ship. 
/// volume, This script is in charge of the sound of electricity.
/// </summary>
public class ElectricChildBehaviour : MonoBehaviour {


    public float volume;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Distance to the camera is used as volume; within 3 units volume is 1/distance, so 2
        // units gives 0.5, and at 1 unit or less it reaches 1.
        volume = Vector3.Distance(Camera.main.transform.position, transform.position);
        if ( volume <= 3)
        {
            GetComponent<AudioSource>().volume = 1 / volume;
        }
        else
        {
            GetComponent<AudioSource>().volume = 0;
        }
	}

    private void OnEnable()
    {
        StartCoroutine(DisableGameobject());
    }

    /// <summary>
    /// Each activation deactivates itself after 3 seconds, so the parent can activate it again.
    /// </summary>
    IEnumerator DisableGameobject()
    {
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
    }
}
