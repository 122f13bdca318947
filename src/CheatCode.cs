/*
 * Recognises key sequences typed with short gaps and runs a callback each time a sequence
 * completes. CheatCodeData holds global flags that such callbacks can switch. One CheatCode
 * component, found or created by CreateCheatCodeManager, updates every CheatKeyInput given to it
 * through Init on each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class CheatCodeData
{
    public static bool MOENY_INFINITE = false ;
    public static bool UNIT_KILLS_BY_ONE_SHOT = false;
    public static bool CORE_INVINSIBLE = false;
}

public class CheatCode : MonoBehaviour
{
    private static CheatCode manager = null;

    public CheatKeyInput[] cheats;

    public void Init(params CheatKeyInput[] cheatKeys)
    {
        cheats = cheatKeys;
    }

    private void Update()
    {
        // cheats must be set through Init or the inspector before the first Update, or the loop
        // has nothing to iterate.
        foreach (var item in cheats)
        {
            item.Update();
        }
    }
    
    public static CheatCode CreateCheatCodeManager()
    {
        if (manager == null)
        {
            var temp = FindObjectOfType(typeof(CheatCode)) as CheatCode;
            
            if(temp)
            {
                manager = temp;
            }
            else
            {
                manager = new GameObject("CheatCodeManager").AddComponent<CheatCode>();
                // A newly created manager survives scene loads; a found one is reused as it is.
                DontDestroyOnLoad(manager);
            }
        }
        return manager;
    }
}

[Serializable]
public class CheatKeyInput
{
    /// <summary>
    /// The most seconds allowed between two keys of a sequence.
    /// </summary>
    private const float MAX_DELAY = 1f;

    public List<KeyCode> keyCodes = new List<KeyCode>();

    public float elapsed;

    public int currentindex = 0;

    private CheatKeyInputCallBack onSuccess;

    public CheatKeyInput(CheatKeyInputCallBack callback, params KeyCode[] commands)
    {
        keyCodes.AddRange(commands);
        onSuccess = callback;
    }
    
    public void Update()
    {
        // Only the next expected key advances; other keys do not reset progress, only the timeout
        // does.
        if (Input.GetKeyDown(keyCodes[currentindex]))
        {
            // Example: for keys A, B, C, pressing C third moves the index to 3, runs the callback
            // and restarts at 0.
            if((currentindex += 1) == keyCodes.Count)
            {
                if (onSuccess != null)
                    onSuccess();

                currentindex = 0 ;
            }

            elapsed = 0f;
        }
        else
        {
            elapsed += Time.deltaTime;
            // More than a second without the next key starts the sequence over.
            if (elapsed > MAX_DELAY)
            {
                currentindex = 0;
                elapsed = 0f;
            }
        }
    }
}
