using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the achievements list; SetAchievement hides its mask.
/// </summary>
public class AchievementItem : MonoBehaviour
{
    public Image img_Achievement;
    public GameObject mask;
    public Text achievementName;
    public Text achieveDescription;
}
