/*
 * On Start, removes every UserActionIcon object under spellsFolder, then instantiates each prefab
 * in the scene LevelManager's allowedSpells there. This way, only that level's spells appear.
 */
using UnityEngine;

public class SpellsManager : MonoBehaviour
{
    public Transform spellsFolder;

    // Start is called before the first frame update
    void Start()
    {
        LevelManager level = FindObjectOfType<LevelManager>();
        UserActionIcon[] spells = spellsFolder.GetComponentsInChildren<UserActionIcon>();
        foreach (UserActionIcon spell in spells)
        {
            Destroy(spell.gameObject);
        }
        foreach (GameObject spell in level.allowedSpells)
        {
            Instantiate(spell, spellsFolder);
        }
    }
}
