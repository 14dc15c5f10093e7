/*
 * Serializable data for one GameController.GameState: camera transform and size, character
 * transform, and a list of timing entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameStateInfo 
{
    public GameController.GameState stateType;
    public Transform cameraTransform;
    public Transform characterTransform;
    public float cameraSize;
    public List<StateTransitionTime> transitionTime;
}

[Serializable]
public class StateTransitionTime
{
    /// <summary>
    /// Identifies the state being left. Its times apply when the transition starts from that state.
    /// </summary>
    public GameController.GameState fromStateType;
    public float animationHideTime;
    public float changeStateTime;
    public float moveTime;
}
