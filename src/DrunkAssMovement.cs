/*
 * Drives a figure built from several rigidbodies. Each physics tick pushes the body back toward
 * its starting height, pulls the feet down and the head up, and then sets a velocity. The figure
 * wanders along a random heading that is re-rolled on a timer. While the player carries pizza and
 * is within playerDistance on the ground plane, it runs straight at the player at the top of the
 * force range and plays one random clip from pizzaSounds. Start must run before FixedUpdate so
 * that originalY, pizzaControl and audioSource are set.
 */
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class DrunkAssMovement : MonoBehaviour
{
    public GameObject player;
    public Rigidbody head;
    public Rigidbody rigidBody;
    public Rigidbody leftFoot;
    public Rigidbody rightFoot;
    private PeoplePizzaControl pizzaControl;
    public Vector2 changeTime = new Vector2(1f, 15f);
    private Vector3 direction = Vector3.zero;
    private float currentForce = 0.0f;
    public Vector2 force = new Vector2(0f, 15f);
    public float playerDistance = 5f;

    public float upForce = 5f;
    public float downForce = 1f;

    public List<AudioClip> pizzaSounds;

    public float originalY = 0f;

    private bool canPlayPizza = true;
    private AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        ChangeDirection();

        // Height below which UpDownForces lifts the body, taken from the spawn position.
        originalY = rigidBody.transform.position.y;

        pizzaControl = player.GetComponent<PeoplePizzaControl>();
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        Vector3 playerVec3 = player.transform.position - rigidBody.transform.position;

        playerVec3.y = 0;

        UpDownForces();

        // Steering is skipped when the player is almost exactly on top (under about 0.03 units) or
        // farther than about 31.6 units on the ground plane; the balance forces above still apply.
        if (playerVec3.sqrMagnitude < 0.001f || playerVec3.sqrMagnitude > 1000)
            return;

        if (pizzaControl.hasPizza && playerVec3.sqrMagnitude < playerDistance * playerDistance)
        {
            // canPlayPizza stays false until the figure falls back to wandering, so one chase
            // plays at most one clip; pizzaSounds needs at least one clip.
            if (canPlayPizza && !audioSource.isPlaying)
            {
                audioSource.clip = pizzaSounds[Random.Range(0, pizzaSounds.Count)];
                audioSource.Play();
                canPlayPizza = false;
            }
                

            rigidBody.velocity = playerVec3.normalized * force.y;
        }
        else
        {
            rigidBody.velocity = direction;
            canPlayPizza = true;
        }

        // Looking along straight up is degenerate against the up vector, so rotation is left as it
        // is in that case.
        if(rigidBody.velocity.normalized == Vector3.up)
            return;

        // With a 0.02 s fixed step the blend factor is 0.2, so about a fifth of the remaining turn
        // is covered each tick.
        rigidBody.rotation = Quaternion.Lerp(rigidBody.rotation, Quaternion.LookRotation(rigidBody.velocity.normalized, Vector3.up), Time.fixedDeltaTime * 10);
    }

    private void UpDownForces()
    {

        if (rigidBody.transform.position.y < originalY)
        {
            // The force is applied one unit above this object's own position, so it can also tip
            // the body upright.
            rigidBody.AddForceAtPosition(Vector3.up * upForce, transform.position + Vector3.up * 1);
        }

        leftFoot.AddForce(Vector3.down * downForce);

        rightFoot.AddForce(Vector3.down * downForce);
        // The head gets twice downForce upward, so the head and feet pull in opposite directions.
        head.AddForce(Vector3.up * downForce * 2f);
        
    }

    private void ChangeDirection()
    {
        currentForce = Random.Range(force.x, force.y);
        // A random yaw turns forward into a horizontal vector of length currentForce; with force
        // (0, 15) a roll of 7.5 points in any compass direction, and this vector is used directly
        // as the velocity.
        direction = Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.up) * Vector3.forward * currentForce;
        // Reschedules itself by name, so a new heading is picked every changeTime.x to
        // changeTime.y seconds for as long as the object lives.
        Invoke("ChangeDirection", Random.Range(changeTime.x, changeTime.y));
    }
}
