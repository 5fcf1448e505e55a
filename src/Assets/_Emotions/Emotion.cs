/*
 * Inspector settings for one named emotion, with three optional actions: a blendshape set to a
 * strength from 0 to 100 for a given time, an animation trigger, and an animation bool held true
 * for a given time. Each action has its own enabling flag.
 */
using UnityEngine;

[System.Serializable]
public class Emotion {

    [Tooltip("The name of the emotion.")] public string emotion;

    [Header("Blendshape")]
    [Tooltip("Enable to use a blendshape for this emotion.")] public bool useBlendShape;
    [Tooltip("The index of the blendshape to use.")] public int blendShapeIndex;
    [Range(0, 100), Tooltip("How strong to set blendshape to.")] public float blendShapeAmount;
    [Tooltip("How long to have blendshape set for.")] public float blendShapeTime;

    [Header("Animation Trigger")]
    [Tooltip("Enable to use animation trigger for this emotion.")] public bool useAnimationTrigger;
    [Tooltip("The name of the animation trigger to use.")] public string animationTrigger;

    [Header("Animation Bool")]
    [Tooltip("Enable to use animation bool for this emotion.")] public bool useAnimationBool;
    [Tooltip("The name of the animation bool to use.")] public string animationBool;
    [Tooltip("How long to set the animation bool to true for.")] public float animationBoolTime;
}
