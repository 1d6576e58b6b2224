/*
 * Runs a checkpoint that the tagged player drives into. Each instance announces its transform
 * through onSetTarget at Start. On first entry it hides the controls and plays audio. A non-final
 * point reveals the next point after a second; the final point swaps the player for the school bus
 * scene and then raises onLevelComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuideToDoor : MonoBehaviour {

    public AudioSource audioSource;
    public delegate void LevelComplete();
    public delegate void SetTarget(Transform t);
    public static event LevelComplete onLevelComplete;
    public static event SetTarget onSetTarget;
    public GameObject GamePlayControls, nextPoint, checkPointPartcle, succesParticle, schollBus,child,vDad;
    public bool isfinalPoint;
    GameObject player;
    bool once;

    private void Start()
    {
        // Only handlers subscribed before this Start runs receive the target.
        if (onSetTarget != null)
        {
            onSetTarget( transform);
        }
    }

    private void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag.Equals("Player")&& !once)
        {
            // Blocks re-entry while the sequence runs. Only the non-final path resets it.
            once = true;
            audioSource.Play();
            GamePlayControls.SetActive(false);
            if(!isfinalPoint)
            {
                StartCoroutine(GuideObjectTOPoint());
         
            }
            else
            {
                // StartCoroutine runs LevelUp up to its first yield straight away, before player
                // is assigned below. LevelUp therefore sees player as null and falls back to
                // finding it by tag.
                StartCoroutine(LevelUp());
            }
            checkPointPartcle.SetActive(false);
            player = other.gameObject;
        }
	}

    IEnumerator GuideObjectTOPoint()
    {
        yield return new WaitForSeconds(1f);

        nextPoint.SetActive(true);

        GamePlayControls.SetActive(true);
        if(player!=null)
        {
            player.SetActive(true);
        }
        // Re-arms the trigger so this point can fire again.
        once = false;
        audioSource.Stop();
    }

    IEnumerator LevelUp()
    {
        vDad.SetActive(true);
        if (player != null)
        {
            player.SetActive(false);
        }
        else
        {
           player = GameObject.FindGameObjectWithTag("Player");
            if(player!=null)
            {
                player.SetActive(false);
            }
        }

        child.SetActive(false);
        schollBus.GetComponent<SWS.splineMove>().StartMove();
        schollBus.GetComponent<AudioSource>().Play();
        // The two waits total 6 seconds from entry to onLevelComplete.
        yield return new WaitForSeconds(3f);
        succesParticle.SetActive(true);
        yield return new WaitForSeconds(3f);
        Debug.Log("Show level complete here ");
        audioSource.Stop();
        if (onLevelComplete != null)
        {
            onLevelComplete();
        }
    }
}
