/*
 * Declares an effect object root that adds nothing to UnityObjectRoot.
 */
using UnityEngine;
using Logic;

public class EffectGORootWrap : UnityObjectRoot {
}
