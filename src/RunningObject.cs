/*
 * Moves one obstacle or pickup down the running track and reports when the player touches it.
 * RunningSystem calls Init once, then MoveRequest every frame, and the pose is recomputed from
 * elapsed time on each call.
 */
using UnityEngine;

public class RunningObject : MonoBehaviour
{
    public RunningObjectType type;
    RunningObjectLine line;
    Vector3 startPos;
    float timer;

    public void Init(RunningObjectLine line_, Vector3 startPos_)
    {
        line = line_;
        startPos = startPos_;
    }
    public void MoveRequest(float deltaTime)
    {
        timer += deltaTime;
        // Resetting to the spawn pose first makes the pose depend only on timer: at timer 2 the
        // amount is 0.8, so the object sits 0.8 lower, 0.08 nearer on z, 0.176 sideways in a side
        // lane, at scale 0.172.
        transform.position = startPos; //calibration
        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f); //calibration
        Move(timer * timer * 0.2f);
    }
    private void Move(float amount)
    {
        transform.Translate(0, -amount, -amount * 0.1f);
        if (line == RunningObjectLine.Right)
        {
            transform.Translate(amount * 0.22f, 0f, 0f);
        }
        if (line == RunningObjectLine.Left)
        {
            transform.Translate(-amount * 0.22f, 0f, 0f);
        }
        transform.localScale += new Vector3(amount * 0.09f, amount * 0.09f, amount * 0.09f);
    }
    private void OnTriggerEnter2D(Collider2D c)
    {
        // Hearts and jewels destroy themselves after reporting; a death object stays and only
        // notifies RunningSystem.
        if (c.gameObject.tag == "Player")
        {
            switch (type)
            {
                case RunningObjectType.Heart:
                    RunningSystem.instance.OnCollisionHeart(transform.position);
                    Destroy(gameObject);
                    break;
                case RunningObjectType.Jewel:
                    RunningSystem.instance.OnCollisionJewel(transform.position);
                    Destroy(gameObject);
                    break;
                case RunningObjectType.Death:
                    RunningSystem.instance.OnCollisionDeath();
                    break;
            }
        }
    }
}
