/*
 * Binds a MonoBehaviour to a clip inside a Scaleform movie found by file name through
 * SWF_UI_Broker, then drives that clip's visibility, position and frame from Unity. Start polls
 * until both the movie and the named clip exist, then either takes the clip directly or attaches a
 * new instance under a parent clip, and only after that applies defaultShow. OnEnable, OnDisable
 * and the visible setter all end in the clip's visible flag, and calls made before a clip is bound
 * do nothing.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;
using System.Collections;

public class UIClip : MonoBehaviour
{
    public string flashFileName = string.Empty;
    public string parentClipName = string.Empty;
    public string flashClipName = string.Empty;

	public bool attachClip;

    public Value flashclip;

    private Value valueForSet = new Value();
    private Value valueForGet = new Value();

    public int depth = 1;

    public bool defaultShow;
    /// <summary>
    /// Loading runs only when both a file name and a clip name are set; otherwise flashclip stays
    /// null unless InitClip supplies it, and the visible assignment below then does nothing.
    /// </summary>
    protected IEnumerator Start()
    { 
        if (flashFileName != string.Empty && flashClipName != string.Empty)
        {
            yield return StartCoroutine(LoadFlashClip());
        }

        visible = defaultShow;
    }

    IEnumerator LoadFlashClip()
    {
        Movie flashMovie = null;

        // Polls every 0.1 seconds with no time limit, and defaultShow is applied only after this
        // wait and the clip wait below both finish.
        while (flashMovie == null)
        {
            yield return new WaitForSeconds(0.1f);

            flashMovie = SWF_UI_Broker.GetInstance.GetSWFMovie(flashFileName);
        }

        // When attaching, the wait is for the parent clip, and flashClipName is the symbol
        // attached under it, with the instance named flashClipName plus "inst" at the given depth.
        string name = (attachClip) ? parentClipName : flashClipName;

        bool hasClip = false;

        while (hasClip == false)
        {
            yield return new WaitForSeconds(0.1f);
            hasClip = flashMovie.valueDictionary.ContainsKey(name);
        }

        if (attachClip)
        {
            flashclip = new Value();
			Value valueTemp = flashMovie.valueDictionary[name];
			bool attach = valueTemp.AttachMovie(ref flashclip, flashClipName, flashClipName + "inst", depth);
        }
        else
        {
            flashclip = flashMovie.valueDictionary[flashClipName];
        }

        // valueForSet is reused by the position setter, so it takes the bound clip's movie id
        // here.
        if (flashclip != null)
            valueForSet.MovieId = flashclip.MovieId;
    }

    public virtual void InitClip(Value clip)
    {
        flashclip = clip;
    }

    protected virtual void OnEnable()
    {
        if (flashclip == null)
            return;
        flashclip.visible = true;
    }

    protected virtual void OnDisable()
    {
        if (flashclip == null)
            return;
        flashclip.visible = false;
    }

    public virtual void OnDestroy()
    {
        // Both the clip itself and its parent, when either is a non-null value, are asked to
        // remove the clip.
        if (flashclip != null )
        {
            if (flashclip.GetType() != Value.ValueType.VT_Null)
                flashclip.RemoveMovieAS3(flashclip);

            Value parent = flashclip.GetMember("parent");
            if (parent != null && parent.GetType() != Value.ValueType.VT_Null)
                parent.RemoveMovieAS3(flashclip);
        }
    }

    public bool visible
    {
        set
        {
            if (value)
                OnEnable();
            else
                OnDisable();
        }
    }

    public int GetCurrentFrame()
    {
        if (flashclip == null)
            return -1;
        // Returns -1 when no clip is bound, otherwise the clip's currentFrame member as an int.
        return flashclip.GetMember("currentFrame").GetInt();
    }
    
    public Vector3 position
    {
        get 
        {
            if (flashclip == null)
                return Vector3.zero;

            // The three reads share valueForGet, each number being taken before the next GetMember
            // reuses it; with no clip bound the result is Vector3.zero.
            return new Vector3((float)flashclip.GetMember("x", ref valueForGet).GetNumber(), (float)flashclip.GetMember("y", ref valueForGet).GetNumber(), (float)flashclip.GetMember("z", ref valueForGet).GetNumber());
        }
        set
        {
            if (flashclip == null)
                return;

            // Writes x, y and z as doubles through the shared valueForSet; calls made before a
            // clip is bound are ignored.
            flashclip.SetMember("x", (double)value.x, ref valueForSet);
            flashclip.SetMember("y", (double)value.y, ref valueForSet);
            flashclip.SetMember("z", (double)value.z, ref valueForSet);
        }
    }
    
    public void RemoveClip()
    {
        if (flashclip == null)
            return;

        // After clearing the clip's elements the reference is dropped, so later visibility,
        // position and frame calls become no-ops.
        flashclip.ClearElements();
        flashclip = null;
    }
}
