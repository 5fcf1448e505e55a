/*
 * Plays the bot's speech and shows its emotions on one avatar. While the component is enabled it
 * is subscribed to BotLibreHandler's static audio and emotion events, and disabling it
 * unsubscribes it, so a hidden avatar stays still. Awake caches the AudioSource and Animator that
 * both handlers use. SetEmotion applies every entry whose name matches without regard to case: it
 * sets a blendshape weight and later puts the old weight back, fires an animation trigger, and
 * sets an animation bool that it later clears.
 */
using System;
using System.Collections;
using UnityEngine;

public class ModelController : MonoBehaviour {

    public SkinnedMeshRenderer skinnedMesh;
    public Emotion[] emotions;

    private AudioSource audioSource;
    private Animator animator;

    void Awake() {
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
    }

    // Only the avatar that is shown listens to the bot
    void OnEnable() {
        BotLibreHandler.OnAudioClipReceived += PlayAudioClip;
        BotLibreHandler.OnEmotionChange += SetEmotion;
    }

    void OnDisable() {
        BotLibreHandler.OnAudioClipReceived -= PlayAudioClip;
        BotLibreHandler.OnEmotionChange -= SetEmotion;
    }

    public void PlayAudioClip(AudioClip clip) {
        audioSource.clip = clip;
        audioSource.Play();
    }

    public void SetEmotion(string name) {
        foreach (Emotion emotion in emotions) {
            if (!string.Equals(emotion.emotion, name, StringComparison.OrdinalIgnoreCase)) {
                continue;
            }
            if (emotion.useBlendShape) {
                int index = emotion.blendShapeIndex;
                // The current weight is saved so that the delayed callback restores this value
                // rather than zero; if HAPPY fires twice within 2 seconds, the second call saves
                // 100 and the smile stays at 100.
                float weight = skinnedMesh.GetBlendShapeWeight(index);
                skinnedMesh.SetBlendShapeWeight(index, emotion.blendShapeAmount);
                StartCoroutine(After(emotion.blendShapeTime, () => skinnedMesh.SetBlendShapeWeight(index, weight)));
            }
            if (emotion.useAnimationTrigger) {
                animator.SetTrigger(emotion.animationTrigger);
            }
            if (emotion.useAnimationBool) {
                string animationBool = emotion.animationBool;
                animator.SetBool(animationBool, true);
                StartCoroutine(After(emotion.animationBoolTime, () => animator.SetBool(animationBool, false)));
            }
        }
    }

    private IEnumerator After(float time, Action action) {
        yield return new WaitForSeconds(time);
        action();
    }
}
