/*
 * Switches a legacy Animation between walking and idle clips based on the distance to rb's object,
 * once startFollowing has been called. The class itself never moves the object.
 */
using UnityEngine;

public class MovementDetector : MonoBehaviour {

    public Rigidbody rb;
	float playerVelocity;
    bool followPlayer;
    Animation anim;
    Transform player;
    float distance;
    public float distanceFromPlayer = 1.3f;
    private void Start()
    {
        anim = gameObject.GetComponent<Animation>();
        player = rb.gameObject.transform;
    }

    private void Update()
    {
        if(followPlayer)
        {
            HandleMovement();
        }
        // Runs every frame, even before following starts. It zeroes the x rotation so the object
        // stays upright and keeps y and z.
        gameObject.transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, transform.eulerAngles.z);
    }

    void HandleMovement()
    {
       distance = Vector3.Distance(gameObject.transform.position, player.position);
       

        // With the default 1.3, a distance of 2.0 fades to walking and 1.0 fades to idle. The
        // IsPlaying checks stop the fade from restarting every frame.
        if (distance > distanceFromPlayer)
        {
               if (!anim.IsPlaying("walkLagacy"))
               {
                   anim.CrossFade("walkLagacy");
               }
        }
        else
        {
               if (!anim.IsPlaying("IdleLagacy"))
               {
                   anim.CrossFade("IdleLagacy");
               }
        }
    }

    public void startFollowing()
    {
        followPlayer = true;
    }
}
