/*
 * Moves the plane from init to end, using currentTime as the 0-to-1 interpolation fraction
 * advanced by speed each frame. On reaching 1 it marks itself dead, which stops further movement,
 * and reports to GameManager, which resets it.
 */
using UnityEngine;

public class PlaneBehaviour : MonoBehaviour
{
    public Transform init;
    public Transform end;

    public float speed = 1f;
    public float currentTime;
    public bool isDead;

    public GameManager gameManager;

    void Start()
    {
    }

    void Update()
    {
        if (isDead)
        {
            return;
        }

        if (currentTime >= 1f)
        {
            Die();
        }
        else
        {
            transform.position = Vector3.Lerp(init.position, end.position, currentTime);
            currentTime += speed * Time.deltaTime;
        }
    }

    void Die()
    {
        Debug.Log("Die");
        isDead = true;

        gameManager.PlaneIsDead(this); 
    }
}
