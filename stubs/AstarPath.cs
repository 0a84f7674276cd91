// Stand-in for the A* pathfinding package's AstarPath: the scene's one pathfinder, which the
// scripts switch on and off and ask to scan. It finds no paths itself.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;
    public int scans;

    void Awake()
    {
        active = this;
    }

    public void Scan()
    {
        scans++;
    }
}
