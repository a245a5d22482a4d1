/*
 * Base weapon holding damage, projectile prefab and the next allowed fire time.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public int myDamage;

    protected float nextFireTime = 0f;

    public GameObject projectileType;

    void Start()
    {

    }

    void Update()
    {

    }

}
