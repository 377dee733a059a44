/*
 * Holds one quiz question: its text, its answer options and the URL of the video shown with it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Question : MonoBehaviour
{
    public string text;
    public List<Option> options;
    public string urlVideo;
}
