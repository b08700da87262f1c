/*
 * Runs the jackpot win celebration with DOTween. OnEnable resets the screen to hidden and calls
 * WinJackpot, unless the 15-second cooldown is still running. WinJackpot fades the canvas group
 * in, then scales the score panel in while starting the count-up text and fireworks. At the same
 * time it fades in the coin-rain audio with confetti and, from a coroutine, fires the coin
 * particles and explosion sound. The coin-rain sequence is kept in a field so a replay can kill
 * the previous one first.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Jackpot.UI
{
    public class JackpotWin : MonoBehaviour
    {
        private float appearAnimationTime = 1f;
        [SerializeField] private CanvasGroup winScreenCG;
        [SerializeField] private Transform scorePanel;
        [SerializeField] private FireworksController fireworksController;
        [SerializeField] private FireworksController confettiController;
        [SerializeField] private SetValueWithExtraText jackpotText;
        [SerializeField] private ParticleSystem coinRewardPS;

        [Header("Sounds")]
        [SerializeField] private AudioSource coinRainAudio;
        [SerializeField] private AudioSource coinExplodeAudio;

        private Sequence coinRainSequence;
        private float jackpotValue;

        private void Start()
        {
            jackpotValue = SetJackpot.jackpotPrizeValue;
            coinRainSequence = DOTween.Sequence();
        }

        private void OnEnable()
        {
            scorePanel.localScale = Vector3.zero;
            winScreenCG.alpha = 0;
            winScreenCG.interactable = winScreenCG.blocksRaycasts = false;
            coinRainAudio.volume = 0;
            // Replays only once the countdown time has passed, so re-enabling within 15 seconds of
            // a play does not restart the celebration.
            if (currentTime <= Time.time)
            {
                currentTime = Time.time + time;
                WinJackpot();
            }
        }

        /// <summary>
        /// Cooldown length in seconds, and the Time.time before which OnEnable will not replay;
        /// starting at 0 lets the first enable play.
        /// </summary>
        float time = 15;
        float currentTime = 0;
        [ContextMenu("Play WinJackpot")]
        public void WinJackpot()
        {
            // Stops the previous coin-rain fade so a replay does not stack a second one on top of
            // it.
            coinRainSequence.Kill();
            scorePanel.localScale = Vector3.zero;
            coinRainAudio.volume = 0;

            winScreenCG.DOFade(1, appearAnimationTime).OnComplete(() =>
            {
                // Input stays blocked until the screen is fully visible.
                winScreenCG.interactable = winScreenCG.blocksRaycasts = true;
            });

            // The delay of one appearAnimationTime starts the scale when the fade-in ends, at 1 s,
            // and OnPlay fires at that moment.
            scorePanel.DOScale(1, appearAnimationTime).SetDelay(appearAnimationTime).OnPlay(() =>
            {
                jackpotText.SetValueToText();
                fireworksController.Play();
            });

            coinRainSequence.Append(coinRainAudio.DOFade(1, appearAnimationTime).SetDelay(appearAnimationTime).OnPlay(() =>
            {
                coinRainAudio.Play();
                confettiController.Play();
            })).Play();

            // With appearAnimationTime at 1, coins burst at 0.5 s, midway through the fade-in, and
            // the explosion sound follows at 0.7 s.
            StartCoroutine(CoinAppearDelay(appearAnimationTime / 2f));
        }

        private IEnumerator CoinAppearDelay(float delay)
        {
            yield return new WaitForSeconds(delay);
            coinRewardPS.Play();
            yield return new WaitForSeconds(.2f);
            coinExplodeAudio.volume = 1;
            coinExplodeAudio.Play();
        }
    }
}
