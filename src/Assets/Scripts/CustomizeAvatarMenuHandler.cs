/*
 * When the panel is enabled, it shows the avatar held by BotLibreHandler.Instance and reads that
 * avatar's AvatarCustomization component. It fills a blendshape dropdown with a slider, and a
 * group dropdown whose choice fills a second dropdown with the objects in that group. Each
 * dropdown position is passed to AvatarCustomization as an index, in the same order as its
 * blendshapes and object sets. Saving stores the changes and returns to the view panel, and
 * disabling hides the avatar and unlocks the camera.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class CustomizeAvatarMenuHandler : MenuHandler
{
    public TouchCamera camera;
    public Dropdown blendshapeDropdown;
    public Slider blendshapeSlider;
    public Dropdown groupDropdown;
    public Dropdown selectionDropdown;

    private UnityEngine.GameObject avatar;
    private AvatarCustomization avatarCustomization;
    private UnityEngine.SkinnedMeshRenderer skinnedMesh;
    private UnityEngine.SkinnedMeshRenderer[] meshRenderers;

    private void OnEnable()
    {
        avatar = BotLibreHandler.Instance.avatar;
        avatar.SetActive(true);

        avatarCustomization = avatar.GetComponentInChildren<AvatarCustomization>();

        // Avatars without the component send the user back to the view panel with an error popup,
        // and the rest of the setup is skipped.
        if (avatarCustomization == null)
        {
            this.guiHandler.ShowViewWebMedium(BotLibreHandler.instance.id);
            this.guiHandler.ShowPopupPanel("Error", "This avatar is not customizable.");
            return;
        }

        skinnedMesh = avatar.GetComponent<ModelController>().skinnedMesh;
        meshRenderers = avatar.GetComponentsInChildren<UnityEngine.SkinnedMeshRenderer>();

        camera.Reset();
        // The camera is moved 0.25 units down and one unit back from its reset position, then
        // locked so touch input cannot move it.
        camera.SetPosition(camera.transform.position + UnityEngine.Vector3.down * 0.25f + UnityEngine.Vector3.back);
        camera.LockCamera();

        blendshapeDropdown.ClearOptions();

        List<string> dropdownOptions = new List<string>();

        foreach (AvatarBlendshape blendShape in avatarCustomization.blendshapes)
        {
            dropdownOptions.Add(blendShape.displayName);
            // Each blendshape's index is looked up by name in the mesh of the ModelController's
            // renderer, so dropdown option i stands for blendshapes[i].
            blendShape.SetIndex(skinnedMesh.sharedMesh.GetBlendShapeIndex(blendShape.blendshapeName));
        }

        blendshapeDropdown.AddOptions(dropdownOptions);

        groupDropdown.ClearOptions();

        List<string> groupNames = new List<string>();

        foreach (AvatarObjectSet objectSet in avatarCustomization.objectSets)
        {
            groupNames.Add(objectSet.name);
        }

        groupDropdown.AddOptions(groupNames);

        // Called directly so the object list and the slider match the current selections before
        // any user change.
        OnGroupDropdownChanged();
        OnBlendshapeDropdownChanged();
    }

    private void OnDisable()
    {
        // The avatar field is only assigned in OnEnable, hence the null check.
        if (avatar != null)
        {
            avatar.SetActive(false);
        }

        camera.UnlockCamera();
    }

    public override void OnBackButtonPressed()
    {
        this.guiHandler.ShowViewWebMedium(BotLibreHandler.instance.id);
    }

    public void OnBlendshapeDropdownChanged() {
        // Moves the slider to the stored weight of the chosen blendshape, so it shows the current
        // value.
        blendshapeSlider.value = avatarCustomization.GetBlendshapeValue(blendshapeDropdown.value);
    }

    public void OnSliderChanged() {
        avatarCustomization.AdjustBlendshape(blendshapeDropdown.value, blendshapeSlider.value);
    }

    public void OnGroupDropdownChanged() {
        selectionDropdown.ClearOptions();

        List<string> objectNames = new List<string>();

        // groupDropdown.value indexes objectSets, because the group names were added in that same
        // order.
        foreach (AvatarObject _object in avatarCustomization.objectSets[groupDropdown.value].objects)
        {
            objectNames.Add(_object.name);
        }

        selectionDropdown.AddOptions(objectNames);
        // Reselects the object that is currently active in this group.
        selectionDropdown.value = avatarCustomization.GetSelectedObjectForSet(groupDropdown.value);
    }

    public void OnSelectedOptionDropdownChanged () {
        avatarCustomization.SwitchObjectSet(groupDropdown.value, selectionDropdown.value);
    }

    public void OnSaveButtonClicked()
    {
        // Changes are saved before leaving; the back button leaves without calling Save.
        avatarCustomization.Save();

        this.guiHandler.ShowViewWebMedium(BotLibreHandler.instance.id);
    }
}
