/*
 * First-person controller. Update turns the body from mouse input, using yaw plus a clamped pitch.
 * FixedUpdate builds a velocity from the damped previous ground velocity plus WASD steps along the
 * flattened facing, keeps the vertical speed, and caps the total at maxForce.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Player : MonoBehaviour
{
    private Rigidbody rb;

    public float force = 10f;

    public float maxForce = 10f;

    public float dampenFactor = 0.9f;

    public float rotForce = 10f;


    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
    public RotationAxes axes = RotationAxes.MouseXAndY;
    public float sensitivityX = 15f;
    public float sensitivityY = 15f;

    public float minimumX = -360f;
    public float maximumX = 360f;

    public float minimumY = -60f;
    public float maximumY = 60f;

    float rotationY = 0f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Stops collisions from spinning the body, so only the mouse sets rotation.
        rb.freezeRotation = true;
    }

    float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
    {
        // angle in [0,180]
        float angle = Vector3.Angle(a, b);
        // The sign shows which side of n the turn lies on; for a = forward, b = right and n = up
        // the cross product is up, giving +90. A zero dot counts as positive.
        float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));

        // angle in [-179,180]
        return angle * sign;
    }

    // Update is called once per frame
    void Update()
    {
        MouseMovement();
    }

    void FixedUpdate()
    {
        // Damping the previous ground velocity each tick makes the player glide to a stop when keys are
        // released.
        Vector3 velocity = rb.velocity * dampenFactor;
        // Vertical speed is kept undamped so gravity and falls are not slowed.
        velocity.y = rb.velocity.y;
        // With force 10, a 0.02 s step and damping 0.9, each held tick adds 0.2, so speed settles
        // where 0.9v + 0.2 = v, at 2 units per second.
        float forceConstant = force * Time.fixedDeltaTime;

        Vector3 newDir = transform.forward;

        // Pitch is dropped so that looking up or down does not push into the ground or the air;
        // the pitch clamp keeps this vector from reaching zero.
        newDir.y = 0f;

        Quaternion rot = Quaternion.LookRotation(newDir, Vector3.up);
        Debug.DrawRay(transform.position, rot * (forceConstant * Vector3.forward));
        Debug.DrawRay(transform.position, transform.forward, Color.red);

        if (Input.GetKey(KeyCode.W))
        {
            velocity += rot * (forceConstant * Vector3.forward);
        }

        if(Input.GetKey(KeyCode.S))
        {
            velocity += rot * (forceConstant * Vector3.back);
        }
        


        if (Input.GetKey(KeyCode.A))
        {
            velocity += rot * (forceConstant * Vector3.left);
        }

        
        if (Input.GetKey(KeyCode.D))
        {
            velocity += rot * (forceConstant * Vector3.right);
        }

        

        // The cap includes vertical speed, so a fast fall also counts toward maxForce.
        if (velocity.magnitude > maxForce)
        {
            velocity = velocity.normalized * maxForce;
        }

        rb.velocity = velocity;

    }

    void WASDRotation()
    {
        Quaternion rotation = transform.rotation;

        if (Input.GetKey(KeyCode.A))
        {
            rotation *= Quaternion.AngleAxis(rotForce, Vector3.up);
        }

        if (Input.GetKey(KeyCode.D))
        {
            rotation *= Quaternion.AngleAxis(-rotForce, Vector3.up);
        }

        // The blend factor is the fixed step, e.g. 0.02 moves 2% of the way toward the turned
        // rotation per call.
        transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 1f * Time.fixedDeltaTime);
    }

    void MouseMovement()
    {
        if (axes == RotationAxes.MouseXAndY)
        {
            // Yaw builds on the current Euler y, while pitch is kept in rotationY because Euler x
            // read back wraps into 0–360 and would break the clamp.
            float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
            

            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            // Pitch is negated so that a positive Mouse Y tilts the view up.
            transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
        }
        else if (axes == RotationAxes.MouseX)
        {
            transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
        }
        else
        {
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            // Keeps the current yaw and applies only the clamped pitch.
            transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
        }
    }
}
