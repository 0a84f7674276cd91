/*
 * Pulls a particle system's live particles toward the player's x for a limited time after the
 * object is enabled, and kills the player on the first particle hit within that time. OnEnable
 * picks a random duration, and LateUpdate counts it down. LateUpdate also reads the particles into
 * a buffer sized by InitializedIfNeeded, moves them, and writes them back. A collision with the
 * player's "Sprites" object starts the death state once, guarded by FirstHit.
 */
using UnityEngine;

public class ParticleCollisionScript : MonoBehaviour
{
	
    public bool FirstHit;
    public float followSpeed;
    public Transform Target;
    public GameObject DeadByHairSprites;

    public ParticleSystem.Particle[] m_Particles;
    public float timesUp;
    float TemptimesUp;
	
    void Start () {
        DeadByHairSprites.SetActive(false);

        Target = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	void LateUpdate () {
		InitializedIfNeeded();

        int numParticlesAlive = GetComponent<ParticleSystem>().GetParticles(m_Particles);

        if(TemptimesUp >0)
        {
            TemptimesUp -= Time.deltaTime;
        }

        for (int i = 0; i < numParticlesAlive; i++)
        {
            if (TemptimesUp > 0)
            {
                // Particles within 1 unit of the emitter are left where they are; the others move
                // only in x toward the Target, keeping their own y and z.
                if (Vector3.Distance(m_Particles[i].position, transform.position) > 1)
                {
                    m_Particles[i].position = Vector3.Lerp(m_Particles[i].position, new Vector3(Target.position.x, m_Particles[i].position.y, m_Particles[i].position.z), Time.deltaTime * followSpeed);
                }
            }

        }

        // GetParticles fills the array with copies, so changes take effect only when they are
        // written back here.
        GetComponent<ParticleSystem>().SetParticles(m_Particles, numParticlesAlive);

    }

    private void OnEnable()
    {
        // Float Random.Range, so timesUp 5 gives a value between 3 and 5 seconds; each time the
        // object is enabled a new value is drawn, but FirstHit is not reset.
        TemptimesUp = Random.Range(timesUp - 2, timesUp);
    }


    void OnParticleCollision(GameObject other)
    {
        if (other.name == "Sprites" && FirstHit ==false)
        {
            if (TemptimesUp > 0)
            {
                // The player is released from a stair before the death state is applied.
                if (other.transform.parent.GetComponent<PlayerPlatformerController>().CollideWithStair == true)
                {
                    other.transform.parent.GetComponent<PlayerPlatformerController>().ReleaseFromStair();
                }
                
                other.transform.parent.GetComponent<PlayerPlatformerController>().DeathSound = true;
                // The player sprite is hidden and replaced by DeadByHairSprites at the parent's
                // position, facing the same way.
                other.GetComponent<SpriteRenderer>().enabled = false;

                DeadByHairSprites.transform.position = other.transform.parent.transform.position;
                DeadByHairSprites.GetComponent<SpriteRenderer>().flipX = other.GetComponent<SpriteRenderer>().flipX;
                DeadByHairSprites.SetActive(true);

                FirstHit = true;

                other.transform.parent.GetComponent<PlayerPlatformerController>().PlayerMoving = false;

                // This is the Sprites object's 3D BoxCollider, not a 2D one.
                other.GetComponent<BoxCollider>().enabled = false;

                other.transform.parent.GetComponent<PlayerPlatformerController>().Death = true;
            }
        }
    }

    void InitializedIfNeeded()
    {
        // The buffer grows when maxParticles rises and is never shrunk.
        if (m_Particles == null || m_Particles.Length < GetComponent<ParticleSystem>().main.maxParticles)
        {
            m_Particles = new ParticleSystem.Particle[GetComponent<ParticleSystem>().main.maxParticles];
        }
    }
}
