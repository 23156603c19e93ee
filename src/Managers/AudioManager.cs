/*
 * Singleton that plays one-shot sound effects through the AudioSource on its own GameObject, which
 * Awake fetches before any PlayTargetFX call.
 */
using UnityEngine;
using Tools;

namespace Managers
{
    public class AudioManager : Singleton<AudioManager>
    {
        AudioSource fxSource;
        AudioSource bgmSource;
        protected override void Awake()
        {
            base.Awake();
            fxSource = GetComponent<AudioSource>();
        }

        public void PlayTargetFX(AudioClip clip)
        {
            fxSource.PlayOneShot(clip);
        }
    }
}
