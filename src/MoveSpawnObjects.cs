/*
 * Tweens the object's x toward the x of the object tagged tagName over 30 seconds. It then kills
 * any tweens on its transform and destroys itself 1.5 seconds later.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class MoveSpawnObjects : MonoBehaviour
{
    public string tagName;
    Vector3 target;

    void Start()
    {
        target = GameObject.FindGameObjectWithTag(tagName).GetComponent<RectTransform>().position;
        this.transform.DOMoveX(target.x, 30f).OnComplete(() => 
        { 
            this.transform.DOKill();
            StartCoroutine(DestroySelf());
        });
    }
    IEnumerator DestroySelf()
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }
}
