using UnityEngine;

/// <summary>
/// While Calling, the panel grows from zero at the local origin to its authored pose. It shrinks
/// back once Timer runs out.
/// </summary>
public class NextCanvasBehaviour : MonoBehaviour
{
    public Vector3 OriginalPos;
    public Vector3 OriginalScl;
    public float Speed;
    public bool Calling;
    public float Timer;

    // Start is called before the first frame update
    void Start()
    {
        // The authored pose must be saved before collapsing to zero, or zero would be saved
        // instead.
        OriginalPos = transform.localPosition;
        OriginalScl = transform.localScale;
        transform.localPosition = new Vector3(0,0,0);
        transform.localScale = new Vector3(0, 0, 0);
        Calling = false;
        Timer = 2;




    }

    // Update is called once per frame
    void Update()
    {
        if (Calling == true)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, OriginalPos, Time.deltaTime * Speed);
            // Scale moves at a third of the position speed.
            transform.localScale = Vector3.MoveTowards(transform.localScale, OriginalScl, Time.deltaTime * ( Speed / 3));
        }
        else
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(0, 0, 0), Time.deltaTime * Speed);
            transform.localScale = Vector3.MoveTowards(transform.localScale, new Vector3(0, 0, 0), Time.deltaTime * (Speed / 3));
        }
        // The countdown starts only when the panel has reached its authored position and scale.
        // MoveTowards lands on them exactly once the slide finishes.
        if (transform.localPosition == OriginalPos && transform.localScale == OriginalScl && Timer >= 0)
        {
            Timer -= Time.deltaTime;
        }
        if(Calling == true && Timer < 0)
        {
            Calling = false;
        }
        
    }
    public void Call()
    {
        Calling = true;
        // Call holds the panel out for 2 seconds after it arrives. FirstCall holds it for 4.
        Timer = 2;
    }
    public void FirstCall()
    {
        Calling = true;
        Timer = 4;
    }
}
