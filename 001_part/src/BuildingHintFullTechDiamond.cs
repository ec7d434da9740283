/*
 * Switches one icon between three sprites: index 0 for ShowDiamond, 1 for ShowTech and 2 for
 * ShowFull; nothing happens while icon is unset.
 */
using UnityEngine;

public class BuildingHintFullTechDiamond : MonoBehaviour 
{
    public const string RESNAME = "hint_new";
    public SpriteRenderer icon;
    public Sprite[] sprites;

    public void ShowDiamond()
    {
        if (icon != null)
        {
            icon.sprite = sprites[0];
        }
    }

    public void ShowTech()
    {
        if (icon != null)
        {
            icon.sprite = sprites[1];
        }
    }

    public void ShowFull()
    {
        if (icon != null)
        {
            icon.sprite = sprites[2];
        }
    }

    public void CheckRotation()
    {
    }
}
