using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Admin build mode: the CSV level pasted into the input field is played instead of the saved level.
/// </summary>
public class BuildManager : MonoBehaviour
{
    public static bool isBuildModeActive;
    public static string csvText;

    public InputField inputField;

    public void OnBuildButtonClick()
    {
        // An empty field leaves build mode, and the saved level is played again.
        isBuildModeActive = !string.IsNullOrEmpty(inputField.text);
        if (isBuildModeActive)
        {
            csvText = inputField.text;
        }
        GameManager.instance.resetGame(false);
    }
}
