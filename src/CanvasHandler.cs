using UnityEngine;

/// <summary>
/// The in-game canvas: shows its settings panel when ButtonScript.SettingButton asks for it.
/// </summary>
public class CanvasHandler : MonoBehaviour
{
    public static bool Setting_bool;
    public GameObject SettingPanel;

    void Update()
    {
        if (Setting_bool)
        {
            Setting_bool = false;
            SettingPanel.SetActive(true);
        }
    }
}
