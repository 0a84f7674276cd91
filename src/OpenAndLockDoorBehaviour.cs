using UnityEngine;

/// <summary>
/// Applies saved progress at start. Only the presence of KeyName is checked, not its value.
/// </summary>
public class OpenAndLockDoorBehaviour : MonoBehaviour
{
    public bool Open;
    public string KeyName;

    public DoorBehaviour _DoorBehaviour;
    // Start is called before the first frame update
    void Start()
    {
        // Open unlocks when the key exists, otherwise it locks. Without the key, Locked is left as
        // it was.
        if(Open == true)
        {
            if (PlayerPrefs.HasKey(KeyName) == true)
            {

                _DoorBehaviour.Locked = false;
            }
        }
        else
        {
            if (PlayerPrefs.HasKey(KeyName) == true)
            {
                _DoorBehaviour.Locked = true;

            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// After deletion, the next Start leaves Locked untouched.
    /// </summary>
    public void DeletePlayerPref()
    {
        PlayerPrefs.DeleteKey(KeyName);
    }
}
