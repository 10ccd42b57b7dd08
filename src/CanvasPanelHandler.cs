using UnityEngine;

/// <summary>
/// The menu scene's panels. When the scene starts, the panel that "PanelNumber" names is opened, for
/// example level selection after "Next" on a completed level.
/// </summary>
public class CanvasPanelHandler : MonoBehaviour
{
    public static CanvasPanelHandler Instance;
    public GameObject WeaponSelection;
    public GameObject LevelSelection;
    public GameObject DifficultyLevelLoading;
    /// <summary>The menu's panels by number; 0 is the one the scene opens with.</summary>
    public GameObject[] Panels;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        int number = PlayerPrefs.GetInt("PanelNumber");
        if (number > 0 && number < Panels.Length)
        {
            for (int i = 0; i < Panels.Length; i++)
            {
                Panels[i].SetActive(false);
            }
            Panels[number].SetActive(true);
        }
    }
}
