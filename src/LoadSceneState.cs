/*
 * Lists the steps of a scene load from SCENE_RUN = 0 to INFINITE_VOID = 9, in the order the names
 * suggest.
 */
using UnityEngine;

[System.Serializable]
public enum LoadSceneState
{
    SCENE_RUN,
    FADE_OUT_TO_LOAD_SCREEN,
    FADE_IN_TO_LOAD_SCREEN,
    DOWNLOADING_SCENE,
    WAIT_FOR_MORE,
    READY,
    FADE_OUT_TO_NEXT_SCENE,
    NEW_SCENE_INITIALIZATION,
    FADE_IN_TO_NEXT_SCENE,
    INFINITE_VOID
}
