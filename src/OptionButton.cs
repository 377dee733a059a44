/*
 * Binds one Option to a UI button, shows the option's text and reports clicks by passing this
 * button to a callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button), typeof(Image))]
public class OptionButton : MonoBehaviour
{
    [SerializeField]
    private Color colorOriginal = Color.black;
    private Button buton = null;
    private Image image = null;
    private Text texto = null;

    public Option option {get; set;}
    void Awake()
    {
        buton = GetComponent<Button>();
        image = GetComponent<Image>();
        texto = transform.GetChild(0).GetComponent<Text>();
        // Keeps the image's starting color so Construct can restore it after an answer tinted the
        // button.
        colorOriginal=image.color;
    }

    public void Construct(Option op,Action<OptionButton> callback){
        texto.text = op.text;
        // Clearing listeners first stops a reused button from also calling earlier callbacks.
        buton.onClick.RemoveAllListeners();
        buton.enabled=true;
        image.color = colorOriginal;
        option = op;
        buton.onClick.AddListener(()=>{
            callback(this);
        });
    }

    public void setColor(Color c){
        buton.enabled=false;
        image.color = c;
    }
}
