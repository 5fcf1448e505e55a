/*
 * A named group of options that records the selected option's index.
 */
using UnityEngine;

[System.Serializable]
public class AvatarObjectSet {
    public AvatarObject[] objects;
    public int selectedObject;
    public string name;
}
