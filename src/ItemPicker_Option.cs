/*
 * Holds the prefab that ItemPicker spawns when this option is chosen.
 */
using UnityEngine;

public class ItemPicker_Option : MonoBehaviour
{
    [SerializeField] private GameObject prefab;

    public GameObject GetPrefab()
    {
        return prefab;
    }
}
