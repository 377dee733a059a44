/*
 * One answer choice: its text and whether it is the correct one, false by default.
 */
using UnityEngine;

[System.Serializable]
public class Option {
    public string text;
    public bool Correct;
    public Option(string txt){
        text = txt;
        Correct = false;
    }
}
