/*
 * Holds one serialized blendshape setting: its mesh name, display label, value and a mesh index
 * resolved at runtime.
 */
using UnityEngine;

[System.Serializable]
public class AvatarBlendshape {
    public string blendshapeName;
    public string displayName;
    private int blendshapeIndex;
    public float blendshapeValue;

    public void SetIndex(int index) {
        blendshapeIndex = index;
    }

    public int GetIndex() {
        return blendshapeIndex;
    }
}
