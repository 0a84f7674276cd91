/*
 * Plays a Spine flower that sways idly and bends away from the player. Start picks seven animation
 * names from the colour flag that is set, with later flags overriding earlier ones, and chooses a
 * random idle speed. OnTriggerStay2D records the player's horizontal offset and sets Collided.
 * Update maps that offset to one of three "kiri" or "kanan" strengths, and OnTriggerExit2D clears
 * it so Update returns to the idle.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class FlowerFoliageScript : MonoBehaviour
{
    public float SpeedAnimation;
    public float Offset;
    public bool Collided;
    public bool BungaBiru;
    public bool BungaOranye;
    public bool BungaMerah;
    public bool BungaPutih;
    public bool BungaKuning;
    public string AnimationName1;
    public string AnimationName2;
    public string AnimationName3;
    public string AnimationName4;
    public string AnimationName5;
    public string AnimationName6;
    public string AnimationName7;
    SkeletonAnimation SkelAnim;
    // The flower's own idle speed, picked in Start.
    float IdleSpeed;
    void Start()
    {
        Collided = false;
        SkelAnim = GetComponent<SkeletonAnimation>();
        SkelAnim.loop = true;
        // If no colour flag is set, the names keep their inspector values and the animation keeps
        // its own name.
        if(BungaBiru == true)
        {
            SkelAnim.AnimationName = "Bunga biru1";
            AnimationName1 = "Bunga biru1";
            AnimationName2 = "Bunga biru kiri1";
            AnimationName3 = "Bunga biru kiri2";
            AnimationName4 = "Bunga biru kiri3";
            AnimationName5 = "Bunga biru kanan1";
            AnimationName6 = "Bunga biru kanan2";
            AnimationName7 = "Bunga biru kanan3";
        }
        if (BungaOranye == true)
        {
            SkelAnim.AnimationName = "Bunga orange";
            AnimationName1 = "Bunga orange";
            AnimationName2 = "Bunga orange kiri1";
            AnimationName3 = "Bunga orange kiri2";
            AnimationName4 = "Bunga orange kiri3";
            AnimationName5 = "Bunga orange kanan1";
            AnimationName6 = "Bunga orange kanan2";
            AnimationName7 = "Bunga orange kanan3";
        }
        if (BungaMerah == true)
        {
            SkelAnim.AnimationName = "Bunga merah";
            AnimationName1 = "Bunga merah";
            AnimationName2 = "Bunga merah kiri1";
            AnimationName3 = "Bunga merah kiri2";
            AnimationName4 = "Bunga merah kiri3";
            AnimationName5 = "Bunga merah kanan1";
            AnimationName6 = "Bunga merah kanan2";
            AnimationName7 = "Bunga merah kanan3";
        }
        if (BungaPutih == true)
        {
            SkelAnim.AnimationName = "Bunga putih";
            AnimationName1 = "Bunga putih";
            AnimationName2 = "Bunga putih kiri1";
            AnimationName3 = "Bunga putih kiri2";
            AnimationName4 = "Bunga putih kiri3";
            AnimationName5 = "Bunga putih kanan1";
            AnimationName6 = "Bunga putih kanan2";
            AnimationName7 = "Bunga putih kanan3";
        }
        if (BungaKuning == true)
        {
            SkelAnim.AnimationName = "Bunga kuning";
            AnimationName1 = "Bunga kuning";
            AnimationName2 = "Bunga kuning kiri1";
            AnimationName3 = "Bunga kuning kiri2";
            AnimationName4 = "Bunga kuning kiri3";
            AnimationName5 = "Bunga kuning kanan1";
            AnimationName6 = "Bunga kuning kanan2";
            AnimationName7 = "Bunga kuning kanan3";
        }
        // The float overload returns a value between 2 and 5, so each flower sways at its own
        // pace.
        IdleSpeed = Random.Range(2f, 5f);
        SkelAnim.timeScale = IdleSpeed;
    }

    void Update()
    {
        // Bands: offset above 0.1 plays name 2 looping; 0.025–0.1 plays name 3; 0.005–0.025 plays
        // name 4 once at triple speed. Negative offsets mirror this with names 5, 6 and 7. For
        // example, an offset of 0.05 plays AnimationName3. An offset exactly on 0.1, 0.025 or
        // 0.005, or within ±0.005, matches no band and leaves the previous animation running.
        if (Collided == true)
        {
            if (Offset > 0.1f)
            {
                 SkelAnim.loop = true;
                 SkelAnim.AnimationName = AnimationName2;
                 SkelAnim.timeScale = SpeedAnimation;
            }
            if (Offset > 0.025f && Offset < 0.1f)
            {
                 SkelAnim.loop = true;
                 SkelAnim.AnimationName = AnimationName3;
                 SkelAnim.timeScale = SpeedAnimation;
            }
            if (Offset > 0.005f && Offset < 0.025f)
            {
                 // The lightest touch plays its bend once at three times SpeedAnimation instead of
                 // looping.
                 SkelAnim.loop = false;
                 SkelAnim.AnimationName = AnimationName4;
                 SkelAnim.timeScale = SpeedAnimation * 3;
            }
            if (Offset < -0.1f )
            {
                 SkelAnim.loop = true;
                 SkelAnim.AnimationName = AnimationName5;
                 SkelAnim.timeScale = SpeedAnimation;
            }
            if (Offset < -0.025f && Offset > -0.1f)
            {
                 SkelAnim.loop = true;
                 SkelAnim.AnimationName = AnimationName6;
                 SkelAnim.timeScale = SpeedAnimation;
            }
            if(Offset < -0.005f && Offset > -0.025f)
            {
                 SkelAnim.loop = false;
                 SkelAnim.AnimationName = AnimationName7;
                 SkelAnim.timeScale = SpeedAnimation * 3;
            }
        }
        else
        {
                 SkelAnim.loop = true;
                 SkelAnim.AnimationName = AnimationName1;
                 // Idle sways at the speed picked in Start.
                 SkelAnim.timeScale = IdleSpeed;
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            // The offset is positive when the player is to the right of the flower;
            // OnTriggerStay2D refreshes it every physics step while the player overlaps.
            Offset = other.transform.position.x - transform.position.x;
            Collided = true;
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            // Zeroing the offset together with Collided makes the next Update fall back to the
            // idle animation.
            Offset = 0;
            Collided = false;
        }
    }
}
