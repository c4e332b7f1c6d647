/*
 * Ends the level when the player enters. Normal levels send the game-over camera message with the
 * linked achievement, while boss levels run a timed ending sequence instead.
 */
using UnityEngine;
using System.Collections;

public class EndOfLevel : MonoBehaviour
{
    PlayerController playerController;
    bool hasEntered;
    public bool isBoss;
    public Animator princessAnimator;
    public Animator princessFX;
    public SpriteRenderer puzzlePiece;
    public AudioSource audioToPlay;
    public AchievementType linkedAchievementWhenLevelComplete = AchievementType.NONE;

    void Awake()
    {
        playerController = PlayerController.GetInstance();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!hasEntered && coll.gameObject.tag == "Player")
        {
            hasEntered = true;
            if (isBoss)
                StartCoroutine("PlayEndOfBossLevel");
            else
                playerController.SendMessage("ActivateGameOverCamera", linkedAchievementWhenLevelComplete);
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Sword")
        {
            hasEntered = false;
        }
    }

    /// <summary>
    /// The boss ending switches the camera at 0 s, plays the princess effect at 1 s and the
    /// princess animation at 1.3 s. At 2.1 s it detaches the puzzle piece, plays the sound, tweens
    /// the princess's parent 50 units up over 5 s with ease-in, and fades the piece in over 0.5 s.
    /// The end message follows at 4.1 s.
    /// </summary>
    IEnumerator PlayEndOfBossLevel()
    {
        playerController.SendMessage("ActivateBossLevelGameOverCamera");

        yield return new WaitForSeconds(1f);

        princessFX.SetTrigger("PlayFX");

        yield return new WaitForSeconds(0.3f);

        princessAnimator.SetTrigger("Vipkrad");

        yield return new WaitForSeconds(0.8f);

        // Once unparented, the piece no longer follows its former parent's movement.
        puzzlePiece.transform.parent = null;
        audioToPlay.Play();

        LTDescr descr = LeanTween.moveY(princessAnimator.gameObject.transform.parent.gameObject, princessAnimator.gameObject.transform.parent.transform.position.y + 50f, 5f);
        descr.setEase(LeanTweenType.easeInCirc);

        LeanTween.value(puzzlePiece.gameObject, PuzzleAlphaUpdate, 0, 1f, 0.5f);

        yield return new WaitForSeconds(2f);

        playerController.SendMessage("ActivateEndBossLevel");
    }

    void PuzzleAlphaUpdate(float f)
    {
        puzzlePiece.color = new Color(puzzlePiece.color.r, puzzlePiece.color.g, puzzlePiece.color.b, f);
    }
}
