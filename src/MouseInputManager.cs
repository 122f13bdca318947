/*
 * Reports MOVE for a frame when the mouse position has changed since the last Update, and NONE
 * otherwise; Init should run first so the first Update compares against the real position.
 */
using UnityEngine;

public class MouseInputManager {
    private Vector2 currentInput = Vector2.zero;
    private Vector2 previousInput = Vector2.zero;
    private MOUSE_EVENT_PHASE currentMouseEvent = MOUSE_EVENT_PHASE.NONE;

    public void Init()
    {
        previousInput = currentInput = Input.mousePosition;
     }

    public void Update()
    {
        currentMouseEvent = MOUSE_EVENT_PHASE.NONE;
        currentInput = Input.mousePosition;

        if (Mathf.Abs(previousInput.x - currentInput.x) > float.Epsilon || Mathf.Abs(previousInput.y - currentInput.y) > float.Epsilon)
            currentMouseEvent = MOUSE_EVENT_PHASE.MOVE;
        previousInput = currentInput;

    }
}
