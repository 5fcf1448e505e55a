/*
 * Holds the selectable avatar GameObjects, plus a static map from three fixed avatar ids to their
 * positions in that array.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarHandler : MonoBehaviour {

    private static string julieAvatarId = "11557990";
    private static string eddieAvatarId = "13116157";
    private static string botAvatarId = "22225225";

    // Link Avatar to index in avatars array.
    public static Dictionary<string, int> avatarMatches = new Dictionary<string, int> {
            { botAvatarId, 0 },
            { julieAvatarId, 1 },
            { eddieAvatarId, 2 }
        };

    public GameObject[] avatars;
}
