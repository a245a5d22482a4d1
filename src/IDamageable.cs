/*
 * Contract for objects that take damage of a type the implementer picks.
 */
using UnityEngine;

public interface IDamageable<T>
{
    void TakeDamage(T damage);
}
