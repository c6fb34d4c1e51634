using UnityEngine;

/// <summary>
/// Switches between the menu's screens, which are GameObjects of one scene set in the inspector.
/// </summary>
public class SceneSwitcher : MonoBehaviour
{
    public GameObject MainMenuScene;
    public GameObject CarSelectionScene;

    public void LoadCarSelectionScene(GameObject from)
    {
        from.SetActive(false);
        CarSelectionScene.SetActive(true);
    }

    public void LoadMainMenuScene(GameObject from)
    {
        from.SetActive(false);
        MainMenuScene.SetActive(true);
    }

    public GameObject GetMainMenuScene()
    {
        return MainMenuScene;
    }
}
