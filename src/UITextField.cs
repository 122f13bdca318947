/*
 * Inspector fields holding a text, a method name and the script to call that method on.
 */
using UnityEngine;

public class UITextField : MonoBehaviour {

    public string Text = string.Empty;
    public string methodToInvoke = string.Empty;
    public MonoBehaviour scriptWithMethodToInvoke;
}
