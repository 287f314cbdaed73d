/*
 * Nudges this object's AudioSource pitch by a random amount within ±m_PinchRandom at start.
 */
using UnityEngine;

public class PinchRandomizer : MonoBehaviour
{
    public float m_PinchRandom;  

	private AudioSource m_Source;


    private void Start()
    {
        m_Source = GetComponent<AudioSource>();
        m_Source.pitch += Random.Range(-m_PinchRandom, m_PinchRandom); 
    }
}
