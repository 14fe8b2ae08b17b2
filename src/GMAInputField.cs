using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A text field that shows its value; when the player ends an edit it hands itself to
/// FirstScene.Validate.
/// </summary>
public class GMAInputField : MonoBehaviour {

    public string value;
    public Text label;
    public FirstScene validator;

    public void SetVal(string val)
    {
        value = val;
        label.text = val;
    }

    public void EndEdit(string val)
    {
        SetVal(val);
        validator.Validate(this);
    }
}
