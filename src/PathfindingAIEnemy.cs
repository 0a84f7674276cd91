using UnityEngine;

/// <summary>
/// Has no fields and empty Start and Update; attaching it adds no behaviour.
/// </summary>
public class PathfindingAIEnemy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
   
}
