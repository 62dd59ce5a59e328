/*
 * Marks the items the seeker has to find and destroy.
 */
using UnityEngine;

public class Objective : MonoBehaviour
{
}
