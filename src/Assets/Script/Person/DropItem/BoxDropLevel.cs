/*
 * Drop rarity levels, rarest first: VeryRare is 0, Common is 3.
 */
using UnityEngine;

public enum BoxDropLevel  {
    VeryRare, 
    Rare,
    Uncommon,
    Common
}
