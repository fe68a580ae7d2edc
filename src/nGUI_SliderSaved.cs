/*
 * Graphics quality slider: it restores its value from the "Graphics" key (default 1), saves it
 * when a drag ends, and each frame builds a caption from its localizable strings.
 */
using UnityEngine;

public class nGUI_SliderSaved : MonoBehaviour {

    public UILabel Label;
    public UISlider Slider;
    public string Fast = "Fast";
    public string Normal = "Normal";
    public string High = "High";
    public string Graphic = "Graphics";

	// Use this for initialization
	void Start () {
        Slider.value = PlayerPrefs.GetFloat("Graphics", 1f);
	}

    void OnEnable()
    {
        Slider.onDragFinished += Save;
    }

    void OnDisable()
    {
        Slider.onDragFinished -= Save;
    }

    void Save()
    {
        PlayerPrefs.SetFloat("Graphics", Slider.value);
    }
	
	// Update is called once per frame
	void Update () {
        // Only the exact values 0, 0.5 and 1 change the caption; any other value keeps the
        // previous text.
        if (Slider.value == 0)
            Label.text = Graphic +": " + Fast;
        if (Slider.value == 0.5)
            Label.text = Graphic + ": " + Normal;
        if (Slider.value == 1)
            Label.text = Graphic + ": " + High;
	}
}
