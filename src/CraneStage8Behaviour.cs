/*
 * Drives a crane from button flags read off _BPS8B each frame. Buttons 1 and 2 slide it to
 * ClampRight or ClampLeft, Button3 at ClampLeft starts a grab, and Button4 at ClampRight drops a
 * Tomato. TakeApple picks the vertical target: ClampBottom while grabbing and ClampTop otherwise.
 * It is cleared on reaching the bottom. Animator triggers and the GetApple bool keep the grab and
 * drop in step with the animation states. A final clamp holds the position inside the four bounds.
 */
using UnityEngine;

public class CraneStage8Behaviour : MonoBehaviour
{
    public ButtonParentStage8Behaviour _BPS8B;
    public Animator Anim;
    public float ClampLeft;
    public float ClampRight;
    public float ClampTop;
    public float ClampBottom;
    public float Speed;
    public bool TakeApple;
    public GameObject Tomato;
    private Vector3 ClampPosition;

    // Start is called before the first frame update
    void Start()
    {
        Anim = GetComponent<Animator>();
        TakeApple = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (_BPS8B.Button1Hit == true)
        {
            // MoveTowards steps at most Speed*deltaTime and lands exactly on the target, which the
            // exact x checks for grabbing and dropping rely on. For example, Speed 3 at 60 fps
            // moves 0.05 per frame.
            transform.position = Vector3.MoveTowards(transform.position,new Vector3(ClampRight,transform.position.y,transform.position.z), Time.deltaTime*Speed);
        }

        // Button1 wins when both are held.
        if(_BPS8B.Button2Hit == true && _BPS8B.Button1Hit == false)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(ClampLeft,transform.position.y,transform.position.z), Time.deltaTime*Speed);
        }
        if(_BPS8B.Button3Hit == true)
        {
            if (transform.position.x == ClampLeft && TakeApple == false)
            {
                if (Anim.GetCurrentAnimatorStateInfo(0).IsName("IdleCrane"))
                {
                    TakeApple = true;
                }
            }
        }

        if(TakeApple == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, ClampBottom, transform.position.z), Time.deltaTime * Speed);
            if (!Anim.GetCurrentAnimatorStateInfo(0).IsName("OpenCrane"))
            {
                Anim.SetTrigger("OpenCrane");
                Anim.SetBool("GetApple", true);
            }

        }
        if (TakeApple == false)
        {
            // Whenever it is not grabbing, the crane rises, and ActionGrab is set again each frame
            // until the animator reaches CloseAppleCrane.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, ClampTop, transform.position.z), Time.deltaTime * Speed);
            if (!Anim.GetCurrentAnimatorStateInfo(0).IsName("CloseAppleCrane"))
            {
                Anim.SetTrigger("ActionGrab");
            }

        }

        if (_BPS8B.Button4Hit == true)
        {
            // Dropping needs the crane parked at ClampRight and holding the item (IdleAppleCrane and
            // GetApple), so a held Button4 spawns one Tomato per grab, not one per frame while the
            // animator still reports IdleAppleCrane.
            if (transform.position.x == ClampRight)
            {
                if (Anim.GetCurrentAnimatorStateInfo(0).IsName("IdleAppleCrane"))
                {
                    if (!Anim.GetCurrentAnimatorStateInfo(0).IsName("OpenCrane") && Anim.GetBool("GetApple"))
                    {
                        Anim.SetTrigger("OpenCrane");
                        Anim.SetBool("GetApple", false);
                        Instantiate(Tomato, transform.GetChild(0).position - new Vector3(-0.03f,0.5f,0f), Quaternion.identity);
                    }
                }
            }
        }

        // Reaching the bottom ends the grab, so the next frame switches to the rising branch.
        if(transform.position.y == ClampBottom)
        {
            if (TakeApple == true)
            {
                TakeApple = false;
            }
        }

        ClampPosition = transform.position;
        ClampPosition.x = Mathf.Clamp(ClampPosition.x,ClampLeft,ClampRight);
        ClampPosition.y = Mathf.Clamp(ClampPosition.y, ClampBottom, ClampTop);
        transform.position = ClampPosition;
    }
}
