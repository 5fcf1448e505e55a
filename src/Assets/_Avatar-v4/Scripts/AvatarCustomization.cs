/*
 * Applies and saves an avatar's look: the blendshape weights on every child skinned mesh, and
 * which object in each object set is shown. On Start it loads saved values from PlayerPrefs and
 * resolves each blendshape's mesh index from the ModelController's shared mesh. It then pushes
 * every value and selection back to the scene. AdjustBlendshape and SwitchObjectSet both update
 * the stored value and the scene together, so a later Save writes what is on screen. Save keys
 * join the GameObject's name with each display name or set name.
 */
using UnityEngine;

[System.Serializable]
public class AvatarCustomization : MonoBehaviour {  

    public AvatarBlendshape[] blendshapes;
    public AvatarObjectSet[] objectSets;

    /// <summary>
    /// Filled in Start; AdjustBlendshape writes to every renderer here, so it needs Start to have
    /// run first.
    /// </summary>
    private SkinnedMeshRenderer[] meshRenderers;

    // Start is called before the first frame update
    void Start() {

        if (GetComponent<ModelController>() == null) {
            Debug.LogError("Missing ModelController.");
            return;
        }

        meshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();

        // Load runs before the loops below so they apply the saved values rather than the
        // Inspector ones.
        Load();

        int i = 0;

        foreach (AvatarBlendshape blendshape in blendshapes) {
            // GetBlendShapeIndex returns -1 for a name the mesh lacks. The counter i moves in step
            // with the array, so AdjustBlendshape addresses the same entry that was just resolved.
            blendshape.SetIndex(GetComponent<ModelController>().skinnedMesh.sharedMesh.GetBlendShapeIndex(blendshape.blendshapeName));
            AdjustBlendshape(i, blendshape.blendshapeValue);
            i++;
        }

        for (int j = 0; j < objectSets.Length; j++) {
            SwitchObjectSet(j, objectSets[j].selectedObject);
        }
    }

    public void AdjustBlendshape(int blendshapeIndex, float value) {
        blendshapes[blendshapeIndex].blendshapeValue = value;
        foreach (SkinnedMeshRenderer renderer in meshRenderers) {
            renderer.SetBlendShapeWeight(blendshapes[blendshapeIndex].GetIndex(), value);
        }
    }

    public void SwitchObjectSet(int setIndex, int objectIndex) {
        AvatarObjectSet objectSet = objectSets[setIndex];
        AvatarObject selectedObject = objectSet.objects[objectIndex];

        // Every other object in the set is hidden first and the chosen one is shown last, so a
        // GameObject shared by both ends up active.
        foreach (AvatarObject ao in objectSet.objects) {
            if (ao.Equals(selectedObject)) {
                continue;
            }
            foreach (GameObject go in ao.gameObjects) {
                go.SetActive(false);
            }
        }

        foreach (GameObject go in selectedObject.gameObjects) {
            go.SetActive(true);
        }

        objectSets[setIndex].selectedObject = objectIndex;
    }

    public float GetBlendshapeValue(int index) {
        return blendshapes[index].blendshapeValue;
    }

    public int GetSelectedObjectForSet(int index) {
        return objectSets[index].selectedObject;
    }

    public void Save() {
        foreach (AvatarBlendshape blendshape in blendshapes) {
            PlayerPrefs.SetFloat("AVATAR_" + gameObject.name + "_" + blendshape.displayName, blendshape.blendshapeValue);
        }
        foreach(AvatarObjectSet objectSet in objectSets) {
            PlayerPrefs.SetInt("AVATAR_" + gameObject.name + "_" + objectSet.name, objectSet.selectedObject);
        }
        PlayerPrefs.Save();
    }

    public void Load() {
        foreach (AvatarBlendshape blendshape in blendshapes) {
            // Missing keys fall back to 0, so a first run starts with all weights at zero and the
            // first object of each set selected.
            blendshape.blendshapeValue = PlayerPrefs.GetFloat("AVATAR_" + gameObject.name + "_" + blendshape.displayName, 0.0f);
        }
        foreach (AvatarObjectSet objectSet in objectSets) {
            objectSet.selectedObject = PlayerPrefs.GetInt("AVATAR_" + gameObject.name + "_" + objectSet.name, 0);
        }
    }
}
