/*
 * Singleton achievements panel. At Start it unlocks each entry whose index appears in
 * AchievementManager's achievementList, and its back button deactivates thisPanel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIPanel
{
    public class UIAchievementsPanel : Tools.Singleton<UIAchievementsPanel>
    {
        public Button btn_Back;
        public Transform thisPanel;
        public Transform content;
        protected override void Awake()
        {
            base.Awake();
            btn_Back.onClick.AddListener(ClosePanel);
        }
        private void Start() {
            if (Managers.AchievementManager.Instance!=null)
            {
                for (int i = 0; i < Managers.AchievementManager.Instance.achievementList.Count; i++)
                {
                    SetAchievement(Managers.AchievementManager.Instance.achievementList[i]);
                }
            }
        }
        public void ClosePanel(){
            thisPanel.gameObject.SetActive(false);
        }
        /// <summary>
        /// itemNum is a child index under content, so each list value must be below its child
        /// count. Unlocking hides the mask and shows the name.
        /// </summary>
        public void SetAchievement(int itemNum){
            AchievementItem item = content.transform.GetChild(itemNum).gameObject.GetComponent<AchievementItem>();
            item.mask.SetActive(false);
            item.achievementName.gameObject.SetActive(true);
        }
    }
}
