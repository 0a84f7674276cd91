using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// this script is for the electric tail when it pass for the ship.
/// Child, the child child object.
/// </summary>
public class ElectricsBehaviour : MonoBehaviour
{
    /// <summary>
    /// Rebuilt from the children in Start; any array set in the Inspector is replaced.
    /// </summary>
    public GameObject[] Child;

    // Use this for initialization
    void Start()
    {
        Child = new GameObject[transform.childCount];

        for (int i = 0; i < Child.Length; i++)
        {
            Child[i] = transform.GetChild(i).gameObject;
            Child[i].SetActive(false);
        }

        // OnEnable has already started the loop; it is restarted here so that one loop runs.
        StopAllCoroutines();
        StartCoroutine(StartParticles());
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnEnable()
    {
        StartCoroutine(StartParticles());
    }

    IEnumerator StartParticles()
    {
        yield return new WaitForSeconds(1f);

        // Each second one random child is activated if idle; an already active pick is skipped for
        // that tick.
        int random = Random.Range(0, Child.Length);
        if (!Child[random].activeSelf)
        {
            Child[random].SetActive(true);
        }
        // Restarts itself, so the loop goes on while this object is active.
        StartCoroutine(StartParticles());
    }
}
