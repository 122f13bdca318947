/*
 * Destroys its object on the first frame in which the current stage reports that it is over.
 */
using UnityEngine;

public class MainCoreFX : MonoBehaviour {

    void Update()
    {
        CStageBase stage = GameContext.GetInstance.stage;

        if( stage != null)
        {
            if (stage.IsStageOver())
            {
                Destroy(transform.gameObject);
            }
        }
    }
}
