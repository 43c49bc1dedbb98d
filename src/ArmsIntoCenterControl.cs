/*
 * Declares an empty MonoBehaviour; attaching it adds no behaviour.
 */
using DG.Tweening;
using LuaInterface;
using UnityEngine;

public class ArmsIntoCenterControl : MonoBehaviour
{

}
