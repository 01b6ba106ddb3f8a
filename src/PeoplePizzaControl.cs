/*
 * Handles carrying and delivering pizza. A forward raycast highlights pizza-box piles, and a mouse
 * release hangs a new box from the player by a hinge, alternating sides, for 10 cash. Coming
 * within moneyDistance of the money particle system delivers all carried boxes for 20 each, spawns
 * four figures per box and plays the effect. Touching a collider tagged DrunkAss drops every box.
 * hasPizza, which the figures read, mirrors whether any box is carried, and having neither boxes
 * nor cash reloads sceneName.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(AudioSource))]
public class PeoplePizzaControl : MonoBehaviour
{
    private Rigidbody rb;
    // for ray casting from center
    public Transform rayOrigin;

    public Transform pizzaSpotRight;
    public Transform pizzaSpotLeft;

    private new Collider collider;

    public GameObject pizzaPrefab;

    public List<GameObject> pizzasLeft;
    public List<GameObject> pizzasright;

    public Text numPizza;
    public Text numCash;
    private int cash = 50;
    private int numPizzas = 0;
    public bool hasPizza = false;

    public ParticleSystem money;

    public float moneyDistance;

    public DrunkAssSpawner drunkAssSpawner;

    public AudioSource audioSource;

    public AudioClip dropBoxSound;
    public AudioClip pickupBoxSound;

    public float raycastDistance = 5f;

    public string sceneName = "PizzaGuy";


    // Start is called before the first frame update
    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        collider = GetComponent<Collider>();
        audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        if (pizzasLeft == null)
            pizzasLeft = new List<GameObject>();
        if (pizzasright == null)
            pizzasright = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {
        Debug.DrawRay(rayOrigin.position, transform.forward * raycastDistance, Color.green);
        Ray ray = new Ray(rayOrigin.position, transform.forward);

        RaycastHit hit;
        // The result is ignored; on a miss hit stays default, so hit.collider is null and the
        // block below is skipped.
        Physics.Raycast(ray, out hit, raycastDistance);

        Money();

        if(hit.collider != null)
        {
            if(hit.collider.tag == "PizzaBoxPile")
            {
                // Piles tagged PizzaBoxPile must carry a Highlight component.
                hit.collider.GetComponent<Highlight>().SetHighLighted();

                if (Input.GetKeyUp(KeyCode.Mouse0))
                {
                    // Fills the side with fewer boxes, choosing the right on a tie: the first box
                    // goes right, the second left, and so on.
                    if (pizzasLeft.Count < pizzasright.Count)
                    {
                        addPizza(pizzasLeft, pizzaSpotLeft);

                    }
                    else
                    {
                        addPizza(pizzasright, pizzaSpotRight);
                    }
                }

            }
        }

        // Recomputed each frame after this frame's pickups and deliveries, so the figures see the
        // current state.
        if (pizzasright.Count > 0 || pizzasLeft.Count > 0)
        {
            hasPizza = true;
        }
        else
        {
            hasPizza = false;
            if (cash <= 0)
                SceneManager.LoadScene(sceneName);
        }

        numPizza.text = "" + numPizzas;


        numCash.text = "" + cash;
    }

    private void Money()
    {
        if (pizzasLeft.Count + pizzasright.Count <= 0)
            return;

        int realNumPizza = 0;

        // Delivery needs the money effect's position within moneyDistance of the player.
        if((money.transform.position - transform.position).sqrMagnitude > moneyDistance * moneyDistance)
        {
            return;
        }   

        // Removing the hinge lets the box fall free; the box itself stays in the scene.
        foreach (GameObject pizza in pizzasright)
        {
            Destroy(pizza.GetComponent<HingeJoint>());
            cash += 20;
            realNumPizza++;
        }
        pizzasright.Clear();

        foreach (GameObject pizza in pizzasLeft)
        {
            Destroy(pizza.GetComponent<HingeJoint>());
            cash += 20;
            realNumPizza++;
        }
        pizzasLeft.Clear();
        money.Play();
        // Delivering 3 boxes asks for 12 new figures, which the spawner limits to its maxDrunks.
        drunkAssSpawner.Spawn(realNumPizza * 4);
        numPizzas += realNumPizza;
    }

    private void addPizza(List<GameObject> pizzaList,Transform initialSpot)
    {
        // Only cash of 0 or less blocks a purchase, so with 5 cash a box is still bought and cash
        // drops to -5.
        if (cash <= 0)
            return;

        Vector3 pizzaSpot = initialSpot.position;

        GameObject pizza = GameObject.Instantiate(pizzaPrefab, pizzaSpot, transform.rotation * pizzaPrefab.transform.rotation);

        if(pizzaList.Count > 0)
        {
            // Boxes stack 0.15 apart above the spot: count 0 gives +0.15, count 2 gives +0.45, the
            // same formula as the single-box branch.
            pizzaSpot.y += 0.15f + 0.15f * pizzaList.Count;
            pizza.transform.position = pizzaSpot;
        }
        else
        {
            pizzaSpot.y += 0.15f;
            pizza.transform.position = pizzaSpot;
        }

        // The hinge ties the box to the player's rigidbody, so it swings with the player within
        // the limits set below.
        HingeJoint joint = pizza.AddComponent<HingeJoint>();
        joint.connectedBody = rb;

        joint.useLimits = true;
        JointLimits limits = new JointLimits
        {
            max = 60,
            bounciness = 3
        };
        joint.limits = limits;

        pizzaList.Add(pizza);

        cash -= 10;

        audioSource.clip = pickupBoxSound;
        audioSource.Play();
    }

    private void OnCollisionEnter(Collision collision)
    {

        if (collision.collider == null)
            return;

        if (collision.collider.tag == "DrunkAss")
        {
            // The drop sound only starts when nothing is playing, so it won't cut off a pickup
            // clip.
            if (!audioSource.isPlaying)
            {
                audioSource.clip = dropBoxSound;
                audioSource.Play();
            }

            // Release the pizza
            foreach (GameObject pizza in pizzasright)
            {
                Destroy(pizza.GetComponent<HingeJoint>());

            }
            // With both lists empty, the next Update clears hasPizza and the figures stop chasing.
            pizzasright.Clear();

            foreach (GameObject pizza in pizzasLeft)
            {
                Destroy(pizza.GetComponent<HingeJoint>());

            }
            pizzasLeft.Clear();
        }
    }
}
