using UnityEngine;

public class WaterfallSoundBehaviour : MonoBehaviour
{
    public float volume;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The field holds the camera distance, not a volume; the AudioSource gets 2/distance, so
        // at distance 4 the volume is 0.5.
        volume = Vector3.Distance(Camera.main.transform.position, transform.position);
        GetComponent<AudioSource>().volume = 1/(volume/2);
    }
}
