/*
 * Holds one gallery row's character type for UI_Character and shows that character's name from
 * MyString.
 */
using UnityEngine;

public class UI_Character_AnimalItem : MonoBehaviour
{
    [HideInInspector]
    public AnimalType animalType;

    public UILabel labelName;

    public void UpdateState(AnimalType _animalType)
    {
        animalType = _animalType;
        labelName.text = MyString.GetUICharacterName(animalType);
    }
}
