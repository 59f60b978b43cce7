/*
 * Spawns an active copy of Bullet at this position after Delay, then every RepeatRate seconds
 * while enabled.
 */
using UnityEngine;

public class Launcher : MonoBehaviour
{
    public GameObject Bullet;
    public float Delay;
    public float RepeatRate;

    void OnEnable()
    {
        InvokeRepeating("Shoot", Delay, RepeatRate);
    }

    void OnDisable()
    {
        CancelInvoke("Shoot");
    }

    void Shoot()
    {
        GameObject obj = Instantiate(Bullet,
            transform.position,
            Quaternion.identity);
        obj.SetActive(true);
    }
}
