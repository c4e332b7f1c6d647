/*
 * After playAnimAfter seconds from Start, enables an optional sprite renderer and fires an
 * Animator trigger. A delay of zero or less skips both.
 */
using UnityEngine;
using System.Collections;

public class PlayAnimationTrigger : MonoBehaviour
{
    public float playAnimAfter;
    public string triggerName;
    public Animator animator;
    public SpriteRenderer optionalRendererToEnable;

    void Start()
    {
        if (playAnimAfter > 0)
            StartCoroutine("DelayAnim");
    }

    IEnumerator DelayAnim()
    {
        yield return new WaitForSeconds(playAnimAfter);
        if (optionalRendererToEnable != null)
        {
            optionalRendererToEnable.enabled = true;
        }
        // An empty trigger name still lets the renderer be enabled.
        if (!string.IsNullOrEmpty(triggerName))
        {
            animator.SetTrigger(triggerName);
        }
    }
}
