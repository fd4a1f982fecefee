using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    // Spell icons that SpellsManager puts in the level's bar.
    public List<GameObject> allowedSpells;
}
