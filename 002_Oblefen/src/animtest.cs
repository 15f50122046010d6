/*
 * Loads a particle object on start and places it under this object at zero local position, zero
 * world rotation and unit scale. It adds a particle scaler, enables the Animator if one exists,
 * and activates the object.
 */
using UnityEngine;

public class AnimTest : MonoBehaviour {

    // Use this for initialization
    void Start () {
	    test();
    }

    void test()
    {
        GameObject copy = GData.dataLoadManager.LoadParticleObject("14a");
        // Nothing happens when loading returns null.
        if(copy != null)
        {
            copy.transform.parent = this.transform;
            copy.transform.localPosition = Vector3.zero;
            copy.transform.eulerAngles = Vector3.zero;
            copy.transform.localScale = Vector3.one;

            ParticleScaler.AddParticleScaler(copy);
            Animator copyAnimator = copy.GetComponent<Animator>();
            if(copyAnimator != null)
            {
                copyAnimator.enabled = true;
            }
            copy.gameObject.SetActive(true);
        }
    }
}
