/*
 * Runs a tree-planting checkpoint that sends no target announcement. On first player entry it
 * shows VirtalDad, plays audio, and hides the controls and the player. A non-final point restores
 * them and reveals nextPoint after delayInPlanting. The final point plays animName on VirtalDad's
 * first child and then raises onLevelComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlantTree : MonoBehaviour
{

    public AudioSource audioSource;

    public GameObject VirtalDad, GamePlayControls, nextPoint, checkPointPartcle, succesParticle;
    public delegate void LevelComplete();

    public static event LevelComplete onLevelComplete;
    public bool isfinalPoint;
    GameObject player;
    bool once;
    public float delayInPlanting=1f;
    public float delayInLevelUp = 3f;
    public string animName="bow_idle";

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals("Player") && !once)
        {
            // Never reset, so each instance reacts to only one entry.
            once = true;
            VirtalDad.SetActive(true);
            audioSource.Play();
            GamePlayControls.SetActive(false);
            if (!isfinalPoint)
            {
                StartCoroutine(plantTree());
            }
            else
            {
                StartCoroutine(LevelUp());
            }
            checkPointPartcle.SetActive(false);
            other.gameObject.SetActive(false);
            player = other.gameObject;
        }
    }

    IEnumerator plantTree()
    {
        yield return new WaitForSeconds(delayInPlanting);

        VirtalDad.SetActive(false);
        nextPoint.SetActive(true);
        GamePlayControls.SetActive(true);
        if (player != null)
        {
            // The player was deactivated in OnTriggerEnter, and this brings it back.
            player.SetActive(true);
        }
        audioSource.Stop();
    }

    IEnumerator LevelUp()
    {
        yield return new WaitForSeconds(2f);
        // Runs 2 seconds after entry. With the default delayInLevelUp of 3, onLevelComplete fires
        // 2 + 3 + 3 = 8 seconds after entry.
        VirtalDad.transform.GetChild(0).gameObject.GetComponent<Animator>().Play(animName);
        yield return new WaitForSeconds(3f);
        succesParticle.SetActive(true);
        yield return new WaitForSeconds(delayInLevelUp);
        Debug.Log("Show level complete here ");
        audioSource.Stop();
        if (onLevelComplete != null)
        {
            onLevelComplete();
        }
    }
}
