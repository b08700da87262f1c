/*
 * Starts a celebration effect: plays the first particle system in the list, then sets playOnAwake
 * on each SoundPlayTime entry and calls its Init.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jackpot.UI
{
    public class FireworksController : MonoBehaviour
    {
        [SerializeField] private List<ParticleSystem> particles;
        [SerializeField] private List<SoundPlayTime> soundPlayTime;
        public void Play()
        {
            particles[0].Play();
            soundPlayTime.ForEach(x =>
            {
                x.playOnAwake = true;
                x.Init();
            });
        }
    }
}
