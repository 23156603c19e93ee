/*
 * Clears GameManager.startCgFlag when the attached PlayableDirector stops, which lets
 * GameManager.Update start running its phase logic.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace Managers
{
    public class StartCG : MonoBehaviour
    {
        public PlayableDirector playableDirector;
        private void Awake() {
            playableDirector = GetComponent<PlayableDirector>();
            playableDirector.stopped += EndStartCG;
        }
        public void EndStartCG(PlayableDirector director) {
            if (Managers.GameManager.Instance != null)
            {
                Managers.GameManager.Instance.startCgFlag = false;
            }
        }
    }
}
