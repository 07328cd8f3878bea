/*
 * Starts or stops all particle systems, Animation and Animator components under this object, so a
 * whole effect hierarchy switches with one call.
 */
using UnityEngine;

public class MainEffectController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
    
	// Update is called once per frame
	void Update () {
	
	}
    
    public void StartAllEffect(){
        // Passing true also collects components on inactive children, so effects that are hidden
        // right now are still played or stopped.
        ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>(true);
        foreach(ParticleSystem p in ps){
            p.Play();
        }
        
        Animation[] anis = GetComponentsInChildren<Animation>(true);
        foreach(Animation a in anis){
            // Animations are only enabled here, not restarted. StopAllEffect mirrors this by
            // disabling the same components.
            a.enabled=true;
        }
        
        Animator[] animators = GetComponentsInChildren<Animator>(true);
        foreach(Animator anim in animators){
            anim.enabled=true;
        }
    }
    public void StopAllEffect(){
        ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>(true);
        foreach(ParticleSystem p in ps){
            p.Stop();
        }
        
        Animation[] anis = GetComponentsInChildren<Animation>(true);
        foreach(Animation a in anis){
            a.enabled=false;
        }
        
        Animator[] animators = GetComponentsInChildren<Animator>(true);
        foreach(Animator anim in animators){
            anim.enabled=false;
        }
    }
    
}
