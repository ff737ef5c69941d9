using I2.Loc;
using UnityEngine;

/// <summary>
/// Shows the localized location text for the intro.
/// </summary>
public class ShowLocationTextForIntro : MonoBehaviour
{
    /// <summary>
    /// The location index
    /// </summary> 
    [SerializeField]
    private int loc;

    /// <summary>
    /// The textfield location
    /// </summary>  
    [SerializeField] private UnityEngine.UI.Text textfield;
    private void Start()
    {
        string locationHeader = ScriptLocalization.Chapter_Info.info_location;
        string valueString = string.Empty; 
        // Values other than 1 to 3 leave the value empty. For example, loc 0 shows the header
        // followed by ": " and nothing after it.
        if(loc == 1)
                valueString = ScriptLocalization.Chapter_Info.dubai_location;
        if (loc == 2)
            valueString = ScriptLocalization.Chapter_Info.afghanistan_location;
        if (loc == 3)
            valueString = ScriptLocalization.Chapter_Info.orlando_location;

        textfield.text = locationHeader + ": " + valueString;
    }
}
