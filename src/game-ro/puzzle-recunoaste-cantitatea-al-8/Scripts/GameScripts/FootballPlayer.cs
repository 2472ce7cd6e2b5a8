/*
 * Tints the object holder's sprite green when the player is selected and back to white when it is
 * not.
 */
using EduUtils.Visual;
using UnityEngine;

public class FootballPlayer : MonoBehaviour
{
    public ObjectSequence avatars;
    public GameObject objectHolder;
    public ObjectSequence icon;

    public GameObject sndButton;

    public void Select(bool state)
    {
        // Unity colours take 0–1 components, so the RGB bytes are divided by 255.
        Color selectColor = new Color(56.0f/255.0f, 212.0f/255.0f, 56.0f/255.0f);

        // White leaves the sprite's own colours unchanged.
        objectHolder.GetComponent<SpriteRenderer>().color = state ? selectColor : Color.white;
    }

}
