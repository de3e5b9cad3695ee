/*
 * Lists four score network options that values of this type can take.
 */
using UnityEngine;

public enum ScoreNetwork {
    Local,
    Global,
    GameCenter,
    Facebook
}
