using UnityEngine;

/// <summary>
/// Lever whose activation is saved under NameKey, so it stays pulled across sessions.
/// </summary>
public class ColliderLeverForStage9Door : MonoBehaviour
{
    public string NameKey;
    public Sprite TriggerSprite;
    // Start is called before the first frame update
    void Start()
    {
        // A lever pulled before is restored on load: its sprite and its first child.
        if (PlayerPrefs.HasKey(NameKey))
        {
            GetComponent<SpriteRenderer>().sprite = TriggerSprite;
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Saving under NameKey makes the lever fire once; later entries do nothing.
        if (!PlayerPrefs.HasKey(NameKey))
        {
            if(collision.tag == "Player")
            {
                PlayerPrefs.SetInt(NameKey, 1);
                GetComponent<SpriteRenderer>().sprite = TriggerSprite;
                transform.GetChild(0).gameObject.SetActive(true);
            }
            
        }
    }
}
