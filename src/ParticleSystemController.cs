/*
 * Plays a named particle effect found as a child called "_" plus the name, so "Negative" looks for
 * "_Negative". The call does nothing when there is no instance, the name is null or empty, or no
 * such child exists.
 */
using UnityEngine;

public class ParticleSystemController : MonoBehaviour {

    static ParticleSystemController instance;

    void Awake()
    {
        instance = this;
    }

    public static void Play(string particleName)
    {
        if(instance == null)
        {
            return;
        }
        
        if(string.IsNullOrEmpty(particleName))
        {
            return;
        }
        
        Transform t = instance.transform.Find("_" + particleName);
        
        if(t != null)
        {
            t.GetComponent<ParticleSystem>().Play();
        }
    }
}
