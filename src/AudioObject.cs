/*
 * Plays an impact sound when this object collides, looking up the Sound whose name equals the name
 * of the chosen AudioType member in the shared AudioManager.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioObject : MonoBehaviour
{
    private enum AudioType
    {
        Mug,
        Fruit,
        Large,
        Cup,
        Football,
        Appliance,
        Pan,
        PC,
        Keyboard,
        Mouse,
        Plastic,
        Cupcake,
        Plant,
        Boat,
        Book,
        Bread,
        Cushion,
        Knives,
        Lamp,
        OfficeChair,
        Plate,
        Soap,
        Slap
    }

    [SerializeField] private AudioType type;
    private AudioSource source;
    private float timer;

    private void Start()
    {
        source = GetComponent<AudioSource>();
        // Collisions in the first second after Start stay silent; Time.time is scaled, so that
        // second only passes while the game runs.
        timer = Time.time + 1;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (Time.time > timer)
        {
            AudioManager.Manager.Play(type.ToString(), source);
        }
    }
}
