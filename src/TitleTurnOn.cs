using UnityEngine;

/// <summary>
/// Keeps the renderer hidden until startTime seconds have passed, then shows it.
/// </summary>
public class TitleTurnOn : MonoBehaviour {


    public float startTime = 2;

    float currentTime;

    

    // Use this for initialization
    void Start()
    {
        currentTime = 0;
        renderer.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        currentTime += Time.deltaTime;

        if (currentTime < startTime)
        {
            return;
        }
        

       // Set every frame after the delay; it has no effect once already on.
       renderer.enabled = true;
      

    }
}
