using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only fetches its navigation agent and does nothing else.
/// </summary>
public class SampleAgentScript : MonoBehaviour
{
    NavMeshAgent agent;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>(); 
    }

    // Update is called once per frame
    void Update()
    {

    }
}
