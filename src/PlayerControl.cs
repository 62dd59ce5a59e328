/*
 * Lets a player grab, carry, drop and throw rigidbodies with the mouse, steering a held body
 * toward a point in front of the camera. Player 1 can hold left shift to show the item highlight,
 * and Player 2 destroys enabled objectives by clicking them.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    private new Camera camera;
    private GameObject pickUpTarget;
    private AudioSource source;

    private Rigidbody currentObj;

    private RaycastHit hit;

    private void Awake()
    {
        camera = transform.Find("Camera Rig/Camera").GetComponent<Camera>();
        pickUpTarget = transform.Find("Camera Rig/Camera/Pick Up Target").gameObject;
        source = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if(gameObject.name == "Player 1") {
            ItemHighlighter.Manager.ToggleHighlight(Input.GetKey("left shift"));
        }
        

        // Left click drops a held body; otherwise it grabs a rigidbody hit within 7 units along
        // the ray through the mouse position.
        if (Input.GetMouseButtonDown(0))
        {
            if (currentObj)
            {
                Drop();
            }
            else if (Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 7) && hit.collider.GetComponent<Rigidbody>())
            {
                if (GameManager.Manager.gameEnded == false && gameObject.name == "Player 2")
                {
                    if (hit.collider.GetComponent<Objective>() && hit.collider.GetComponent<Objective>().enabled)
                    {
                        // Destroy takes effect at the end of the frame, so the grab below still
                        // runs on this object.
                        Destroy(hit.collider.gameObject);
                    }
                }

                AudioManager.Manager.Play("Slap", source);
                currentObj = hit.collider.GetComponent<Rigidbody>();
                // Non-kinematic so the velocity set each frame below moves it.
                currentObj.isKinematic = false;
            }
        }

        if (Input.GetMouseButtonDown(1))
        {
            if (currentObj)
            {
                Throw();
            }
        }

        if (currentObj)
        {
            // Speed is ten times the distance, so a body 0.5 units away moves at 5 units per
            // second and slows as it arrives.
            currentObj.velocity = (pickUpTarget.transform.position - currentObj.transform.position) * 10;
        }
    }

    private void Drop()
    {
        currentObj = null;
        AudioManager.Manager.Play("Slap", source);
    }

    private void Throw()
    {
        currentObj.velocity = camera.transform.forward * 20;
        currentObj = null;
        AudioManager.Manager.Play("Slap", source);
    }
}
