/*
 * Runs a shop checkpoint that announces its transform through onSetTarget at Start. On first
 * player entry it shows VirtalDad, plays audio, and hides the controls and the player. A non-final
 * point restores them and reveals nextPoint after delayInPurchasing. The final point plays
 * animName and raises onLevelComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SuperStore : MonoBehaviour {

    public AudioSource audioSource;
    public delegate void LevelComplete();
    public delegate void SetTarget(Transform t);
    public static event LevelComplete onLevelComplete;
    public static event SetTarget onSetTarget;
    public GameObject VirtalDad, GamePlayControls, nextPoint, checkPointPartcle, succesParticle;
    public bool isfinalPoint;
    GameObject player;
    bool once;

    public float delayInPurchasing = 1f;
    public float delayInLevelUp = 3f;
    public string animName = "bow_idle";

    private void Start()
    {
        if (onSetTarget != null)
        {
            onSetTarget(transform);
        }
    }

    private void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag.Equals("Player")&& !once)
        {
            // Never reset, so each instance reacts to only one entry.
            once = true;
            // VirtalDad is activated before either coroutine starts. LevelUp plays its animation
            // inside the StartCoroutine call itself.
            VirtalDad.SetActive(true);
            audioSource.Play();
            GamePlayControls.SetActive(false);
            if(!isfinalPoint)
            {
                StartCoroutine(PurchasingGoodsInShop());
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

    IEnumerator PurchasingGoodsInShop()
    {
        yield return new WaitForSeconds(delayInPurchasing);

        VirtalDad.SetActive(false);
        nextPoint.SetActive(true);
        GamePlayControls.SetActive(true);
        if (player != null)
        {
            player.SetActive(true);
        }
        audioSource.Stop();
    }

    IEnumerator LevelUp()
    {
        // There is no wait before the animation. onLevelComplete fires 3 + delayInLevelUp seconds
        // after entry, which is 6 by default.
        VirtalDad.transform.GetChild(0).gameObject.GetComponent<Animator>().Play(animName);
        yield return new WaitForSeconds(3f);
        succesParticle.SetActive(true);
        yield return new WaitForSeconds(delayInLevelUp);
        Debug.Log("Show level complete here ");
        audioSource.Stop();
        if(onLevelComplete!=null)
        {
            onLevelComplete();
        }
    }
}
