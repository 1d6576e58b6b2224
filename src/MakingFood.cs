/*
 * Runs a kitchen checkpoint that gives the player a carrying animation set. Start raises
 * onSetTarget and builds an override controller from carryingAnimator. On first player entry the
 * player is hidden and given that controller. After 15 seconds it returns beside the pancake and
 * dining table. At the final point a bow plays instead, and onLevelComplete fires eight seconds
 * after entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MakingFood : MonoBehaviour {

    public AudioSource audioSource;
    public Transform kitchinItems;
    public GameObject VirtalDad, GamePlayControls, checkPointPartcle, succesParticle, DiningTable, panCake;
    public delegate void LevelComplete();
    public delegate void SetTarget(Transform t);
    public static event LevelComplete onLevelComplete;
    public static event SetTarget onSetTarget;
    public bool isfinalPoint;
    GameObject player;
    public Animator carryingAnimator;
    AnimatorOverrideController playerAnim;
    Animator anim;
    bool once;

    private void Start()
    {
        if (onSetTarget != null)
        {
            onSetTarget(transform);
        }
        // This must run before any trigger entry, because OnTriggerEnter hands this controller to
        // the player.
        playerAnim=new AnimatorOverrideController(carryingAnimator.runtimeAnimatorController);
    }

    private void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag.Equals("Player")&& !once)
        {
            // Never reset here, so each instance reacts to one entry only.
            once = true;
            VirtalDad.SetActive(true);
            audioSource.Play();
            GamePlayControls.SetActive(false);
            if(!isfinalPoint)
            {
                StartCoroutine(DotoDinningTable());
            }
            else
            {
                StartCoroutine(LevelUp());
            }
            checkPointPartcle.SetActive(false);
            other.gameObject.SetActive(false);
            player = other.gameObject;
            anim = player.GetComponent<Animator>();
            // The player is already inactive at this point. It shows the carrying set once
            // DotoDinningTable reactivates it.
            anim.runtimeAnimatorController = playerAnim;
        }
	}

    IEnumerator DotoDinningTable()
    {
        yield return new WaitForSeconds(15f);

        VirtalDad.SetActive(false);
    
        GamePlayControls.SetActive(true);
        if (player != null)
        {
            player.SetActive(true);
            // The pancake appears only if a player was recorded. The dining table appears either
            // way.
            panCake.SetActive(true);
        }
        DiningTable.SetActive(true);
        audioSource.Stop();
    }

    IEnumerator LevelUp()
    {
        yield return new WaitForSeconds(2f);
        // Needs an Animator on VirtalDad's first child. The waits total 2 + 3 + 3 = 8 seconds
        // before onLevelComplete.
        VirtalDad.transform.GetChild(0).gameObject.GetComponent<Animator>().Play("bow_idle");
        yield return new WaitForSeconds(3f);
        succesParticle.SetActive(true);
        yield return new WaitForSeconds(3f);
        Debug.Log("Show level complete here ");
        audioSource.Stop();
        if(onLevelComplete!=null)
        {
            onLevelComplete();
        }
    }
}
