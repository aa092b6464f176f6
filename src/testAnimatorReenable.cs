using UnityEngine;

public class testAnimatorReenable : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnDisable()
    {
        GetComponent<Animator>().enabled = false;
    }

    void OnEnable()
    {
        GetComponent<Animator>().enabled = true;
        // Rebind resets the animator to its default state, so each enable restarts the animation.
        GetComponent<Animator>().Rebind();
        
    }
}
