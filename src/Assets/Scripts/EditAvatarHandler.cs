/*
 * Lets the user step through every blendshape of one fixed mesh by index, wrapping at both ends,
 * and set the selected one's weight with a slider. Enabling the panel shows the avatar and locks
 * the reset camera, and disabling hides the avatar and unlocks the camera.
 */
using UnityEngine;

public class EditAvatarHandler : MenuHandler
{
    public GameObject avatar;
    public SkinnedMeshRenderer meshRenderer;
    private Mesh mesh;
    public UnityEngine.UI.Text blendshapeNameText;
    public UnityEngine.UI.Slider blendshapeSlider;
    /// <summary>
    /// Index of the selected blendshape, kept between 0 and blendShapeCount - 1 by the prev and
    /// next handlers.
    /// </summary>
    private int currentBlendshape = 0;
    public TouchCamera camera;

    void Start()
    {
        mesh = meshRenderer.sharedMesh;
        // The first label shows only the name, without the "index: " prefix that later labels use.
        blendshapeNameText.text = mesh.GetBlendShapeName(currentBlendshape);
    }

    public override void OnBackButtonPressed()
    {
        this.guiHandler.ShowMainMenu();
    }

    private void OnEnable()
    {
        avatar.SetActive(true);

        camera.Reset();
        camera.LockCamera();
    }

    private void OnDisable()
    {
        avatar.SetActive(false);

        camera.UnlockCamera();
    }

    public void OnPrevButtonClicked()
    {
        currentBlendshape--;

        if (currentBlendshape < 0)
        {
            // Wraps to the last index: with 10 blendshapes, Prev at 0 moves to 9.
            currentBlendshape = mesh.blendShapeCount - 1;
        }

        // The slider takes the renderer's current weight, so switching blendshapes does not carry
        // over the old value.
        blendshapeSlider.value = meshRenderer.GetBlendShapeWeight(currentBlendshape);
        blendshapeNameText.text = currentBlendshape + ": " + mesh.GetBlendShapeName(currentBlendshape);
    }

    public void OnNextButtonClicked()
    {
        currentBlendshape++;

        if (currentBlendshape >= mesh.blendShapeCount)
        {
            // Wraps to the first index: with 10 blendshapes, Next at 9 moves to 0.
            currentBlendshape = 0;
        }

        blendshapeSlider.value = meshRenderer.GetBlendShapeWeight(currentBlendshape);
        blendshapeNameText.text = currentBlendshape + ": " + mesh.GetBlendShapeName(currentBlendshape);
    }

    public void OnSliderChanged()
    {
        meshRenderer.SetBlendShapeWeight(currentBlendshape, blendshapeSlider.value);
    }
}
