/*
 * Once IntantiateParticles spawns the particle prefab, each LateUpdate pulls its live particles
 * toward Target one after another as the timer runs below zero, while fading out the death sound.
 * Touching a Picture trigger plays the WhiteYurei animation, stops pathfinding, hides the Dead
 * child and stops the smoke.
 */
using UnityEngine;

public class YureiParticlesBehaviour : MonoBehaviour
{
    public GameObject PS;
    public ParticleSystem.Particle[] m_Particles;
    public GameObject SmokeParticles;
    public Transform Target;
    public bool follow;
    public float followSpeed;
    public float timer;
    public bool Started;
    public Animator Anim;
    public AudioSource DeadSound;
    public GameObject HeartBeatSound;

    // Start is called before the first frame update
    void Start()
    {

        Started = false;
        follow = false;
        Anim = GetComponent<Animator>();
    }

    void LateUpdate()
    {
        if (Started)
        {
            {
                InitializedIfNeeded();
                // Reads the spawned system's live particles into the buffer, which
                // InitializedIfNeeded sized to maxParticles.
                int numParticlesAlive = PS.GetComponent<ParticleSystem>().GetParticles(m_Particles);
                timer -= Time.deltaTime;
                if(timer <= 0)
                {
                    follow = true;
                }
                if (follow)
                {
                    for (int i = 0; i < numParticlesAlive; i++)
                    {
                        // Staggers the pull: particle i starts once timer drops below -0.1*i, so
                        // with timer at -0.25 particles 0 to 2 move and particle 3 waits.
                        if (timer + i * 0.1f < 0)
                        {
                            m_Particles[i].position = Vector3.Lerp(m_Particles[i].position, Target.position, Time.deltaTime * followSpeed);
                        }
                    }
                }

                // Apply the particle changes to the particle system
                PS.GetComponent<ParticleSystem>().SetParticles(m_Particles, numParticlesAlive);

                if(DeadSound != null)
                {
                    // Eases the death sound toward silence each frame, and the heartbeat object is
                    // switched off at the same time.
                    DeadSound.volume = Mathf.Lerp(DeadSound.volume, 0f, Time.deltaTime * 4);
                    if(HeartBeatSound != null)
                    {
                        HeartBeatSound.SetActive(false);
                    }
                }
            }
        }
    }

    void InitializedIfNeeded()
    {
        // Reallocates only when the buffer is missing or smaller than maxParticles, so it is
        // reused across frames.
        if (m_Particles == null || m_Particles.Length < PS.GetComponent<ParticleSystem>().main.maxParticles)
            m_Particles = new ParticleSystem.Particle[PS.GetComponent<ParticleSystem>().main.maxParticles];
    }

    public void IntantiateParticles()
    {
        // PS is replaced by the spawned instance, so later reads go to the copy at this position.
        PS = Instantiate(PS, transform.position, Quaternion.identity);
        Started = true;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Picture")
        {
            Anim.SetTrigger("WhiteYurei");
            AstarPath.active.enabled = false;
            transform.Find("Dead").gameObject.SetActive(false);
            transform.GetComponent<CircleCollider2D>().enabled = false;
            SmokeParticles.GetComponent<ParticleSystem>().Stop();
        }
    }
}
