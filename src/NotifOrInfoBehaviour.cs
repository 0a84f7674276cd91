/*
 * Pops the first child open while a Player-tagged collider is inside the trigger and shrinks it
 * back to zero once it leaves. Start records the child's authored local position and scale, then
 * collapses it. Update eases toward those values or toward zero every frame.
 */
using UnityEngine;

public class NotifOrInfoBehaviour : MonoBehaviour
{
    public bool TriggerByPlayer;
    public float SpeedInfoCanvas;
    public Vector3 OriginalPosition;
    public Vector3 OriginalScale;
    public int OriginalSortingOrder;

    // Start is called before the first frame update
    void Start()
    {
        TriggerByPlayer = false;
        OriginalPosition = transform.GetChild(0).localPosition;
        OriginalScale = transform.GetChild(0).localScale;
        transform.GetChild(0).localPosition = new Vector3(0,0,0);
        transform.GetChild(0).localScale = new Vector3(0, 0, 0);

    }

    // Update is called once per frame
    void Update()
    {
        if(TriggerByPlayer == true)
        {
            // Lerp with deltaTime times speed covers a fraction of the remaining gap each frame,
            // so the child slows as it nears its target. For example, speed 5 at 60 fps moves
            // about 8% of the gap per frame.
            transform.GetChild(0).localPosition = Vector3.Lerp(transform.GetChild(0).localPosition, OriginalPosition, Time.deltaTime * SpeedInfoCanvas);
            transform.GetChild(0).localScale = Vector3.Lerp(transform.GetChild(0).localScale, OriginalScale, Time.deltaTime * SpeedInfoCanvas);
        }
        else if(TriggerByPlayer == false)
        {
            transform.GetChild(0).localPosition = Vector3.Lerp(transform.GetChild(0).localPosition, new Vector3(0,0,0), Time.deltaTime * SpeedInfoCanvas);
            transform.GetChild(0).localScale = Vector3.Lerp(transform.GetChild(0).localScale, new Vector3(0, 0, 0), Time.deltaTime * SpeedInfoCanvas);
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            TriggerByPlayer = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            TriggerByPlayer = false;
        }
    }
}
