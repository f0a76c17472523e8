/*
 * Swaps a UI Image's sprite to the entry at a given index in an inspector list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MultipleImage : MonoBehaviour
{

    public Image targetImage;
    public List<Sprite> spriteImages = new List<Sprite>();

    public void setImageID(int ID)
    {
        targetImage.sprite = spriteImages[ID];
    }

}
