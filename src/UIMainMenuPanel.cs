/*
 * Main menu that wires its four buttons in Awake. Start loads the scene at build index 1, exit
 * quits the application, and the other two activate the settings or achievements panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIMainMenuPanel : MonoBehaviour
{
    public Button btn_Start, btn_Achievements, btn_Setting, btn_Exit;
    public Transform SettingPanel;
    public Transform AchievementsPanel;

    private void Awake()
    {
        btn_Start.onClick.AddListener(StartGame);
        btn_Setting.onClick.AddListener(OpenSettingPanel);
        btn_Achievements.onClick.AddListener(OpenAchievementsPanel);
        btn_Exit.onClick.AddListener(QuitGame);
    }

    public void StartGame()
    {
        // Index 1 is the scene's position in the build settings, so reordering scenes there
        // changes which scene starts.
        SceneManager.LoadScene(1);
    }
    public void QuitGame()
    {
        Application.Quit();
    }
    public void OpenSettingPanel(){
        SettingPanel.gameObject.SetActive(true);
    }
    public void OpenAchievementsPanel(){
        AchievementsPanel.gameObject.SetActive(true);
    }
}
