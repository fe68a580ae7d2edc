/*
 * Binds a label to one cInput entry: a click asks cInput to rebind entry n in slot 1, and each
 * frame the label shows that entry's text; a reset button restores all inputs instead.
 */
using UnityEngine;

public class NguiSelectKey : MonoBehaviour {

    UILabel Label;
    public bool ResetClick;
    public int n;
	void OnClick ()
    {
        if (!ResetClick)
            cInput.ChangeKey(n, 1);
        else
            cInput.ResetInputs();
	}

    void Start()
    {
        if (!ResetClick)
            Label = GetComponent<UILabel>();
    }

    void Update()
    {
        if (!ResetClick)
        {
            if (Label.text != cInput.GetText(n, 1))
                Label.text = cInput.GetText(n, 1);
        }
    }
}
