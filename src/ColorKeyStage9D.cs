using UnityEngine;

/// <summary>
/// Image tint follows the background: it eases to OriColor while the background alpha is above 0.5,
/// otherwise to FadeColor.
/// </summary>
public class ColorKeyStage9D : MonoBehaviour
{
    public GameObject Background;
    public float speed;
    public Color OriColor;
    public Color FadeColor;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Background.GetComponent<SpriteRenderer>().color.a > 0.5f)
        {
            GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(GetComponent<UnityEngine.UI.Image>().color, OriColor, Time.deltaTime * speed);
        }
        else
        {
            GetComponent<UnityEngine.UI.Image>().color = Color.Lerp(GetComponent<UnityEngine.UI.Image>().color, FadeColor, Time.deltaTime * speed);
        }
    }
}
