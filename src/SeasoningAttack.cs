/*
 * Abstract base whose subclasses implement Attack for a given damage amount.
 */
using UnityEngine;

public abstract class SeasoningAttack : MonoBehaviour
{
    private int _damages;
    private float speed;
    GameObject _effectArea;
    public abstract void Attack(int _damages);
}
