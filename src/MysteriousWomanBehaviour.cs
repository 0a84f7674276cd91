using UnityEngine;

public class MysteriousWomanBehaviour : MonoBehaviour
{
    public Color AlphaColor;
    public GameObject DialougeCanvas;
    public float Speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Fades only once DialougeCanvas is destroyed. The eased lerp approaches AlphaColor but
        // never lands exactly.
        if(DialougeCanvas==null)
        {
            GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<SpriteRenderer>().color, AlphaColor, Time.deltaTime * Speed);
        }
    }
}
