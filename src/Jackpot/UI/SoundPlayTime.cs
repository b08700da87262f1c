using UnityEngine;

namespace Jackpot.UI
{
    /// <summary>
    /// One sound of a fireworks effect, played a delay after Init when flagged to play.
    /// </summary>
    public class SoundPlayTime : MonoBehaviour
    {
        public bool playOnAwake;
        [SerializeField] private AudioSource audioSource;
        [SerializeField] private float delay;

        public void Init()
        {
            if (playOnAwake)
            {
                audioSource.PlayDelayed(delay);
            }
        }
    }
}
