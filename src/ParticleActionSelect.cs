/*
 * Exposes an inspector-set array of UnitActionType values; the component has no logic.
 */
using UnityEngine;
using Logic;

public class ParticleActionSelect : MonoBehaviour
{
    public UnitActionType[] m_ActionSelectArray;
}
