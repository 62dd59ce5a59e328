/*
 * Lets the players choose two items before the match; each choice spawns its prefab at the next
 * numbered spawn point, and the second choice starts the game.
 */
using UnityEngine;

public class ItemPicker : MonoBehaviour
{
    private int itemsToPick = 2;

    //Enabled cursor while picking item
    private void Update()
    {
        
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        
    }

    public void SpawnObject(ItemPicker_Option _option)
    {
        // The first pick uses Item Spawn 0, the second Item Spawn 1.
        Instantiate(_option.GetPrefab(), GameObject.Find("Item Spawn " + (2 - itemsToPick)).transform.position, Quaternion.identity);
        itemsToPick--;

        if (itemsToPick == 0)
        {
            GameObject.Find("Item Picker Camera").SetActive(false);
            GameManager.Manager.StartGame();
            // Once inactive, FindObjectOfType<ItemPicker> returns null, which GameManager and
            // Menus wait for.
            gameObject.SetActive(false);
            
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            
        }
    }
}
