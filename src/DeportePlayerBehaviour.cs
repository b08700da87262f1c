/*
 * Holds the object still for 7 seconds, then tweens it to finalPosition over 2 seconds.
 * OscillationMovement is switched off in Start so it stays idle during the wait and the move, and
 * is enabled once the move completes.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class DeportePlayerBehaviour : MonoBehaviour
{
    public RectTransform finalPosition;
    private OscillationMovement oscillationScript;

    private void Start()
    {
        oscillationScript = GetComponent<OscillationMovement>();
        oscillationScript.enabled = false;

        StartCoroutine(MoveInitialPosition());
    }

    public IEnumerator MoveInitialPosition()
    {
        yield return new WaitForSeconds(7f);

        this.transform.DOMove(finalPosition.position, 2f).OnComplete(() =>
        {
            oscillationScript.enabled = true;
        });
    }
}
