/*
 * Switches the item highlight, a post-processing volume and two highlight cameras, on and off
 * together through one shared instance.
 */
using UnityEngine;

public class ItemHighlighter : MonoBehaviour
{
    public static ItemHighlighter Manager;

    private GameObject volume;
    private GameObject camera_p1;
    private GameObject camera_p2;

    private void Awake()
    {
        if (Manager != null && Manager != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Manager = this;
        }
        
        // GameObject.Find only sees active objects, so these are looked up here before Start turns
        // them off.
        volume = GameObject.Find("Highlight Post Processing");
        camera_p1 = GameObject.Find("Highlight Camera 1");
        camera_p2 = GameObject.Find("Highlight Camera 2");
    }

    private void Start()
    {
        ToggleHighlight(false);
    }

    public void ToggleHighlight(bool _active)
    {
        volume.SetActive(_active);
        camera_p1.SetActive(_active);
        camera_p2.SetActive(_active);
    }
}
