/*
 * Declares the contract for immediate-mode GUI content, which processes buttons, is initialised
 * with a drawing rectangle and actions, and can be cleared. GUILayer groups content items and
 * child layers; both lists ignore an item that is already present, so each is held at most once.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class OnGUIContent
{
    public abstract bool ButtonProcess();
    public abstract void Init(Rect drawRect, params OnGUIButtonAction[] actions);
    public abstract void Clear();
}

public class GUILayer
{
    private List<GUILayer> children = new List<GUILayer>();
    private List<OnGUIContent> guiContents = new List<OnGUIContent>();

    public GUILayer() { }
    public GUILayer(GUILayer parentGUI) { }
    
    public void AddGUIContent(OnGUIContent content) { if(!guiContents.Contains(content)) { guiContents.Add(content); } }
    public void AddChildGUILayer(GUILayer layer) { if(!children.Contains(layer)) { children.Add(layer); } }
}
