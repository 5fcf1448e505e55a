/*
 * One selectable option: a named group of GameObjects toggled together.
 */
using UnityEngine;

[System.Serializable]
public class AvatarObject {
    public GameObject[] gameObjects;
    public string name;
}
