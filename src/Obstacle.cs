/*
 * Holds one obstacle's grid coordinates, colour role and scripted motion. SetMotionElements stores
 * the motion and tags the first child "Trig"; once MotionTrigger calls TriggerMotion, the child is
 * retagged "ObsDestroyer", and after the entry delay the body gets either a constant velocity or,
 * with a nonzero boomerang rate, an oscillating path driven in FixedUpdate. A collision ends the
 * oscillation unless this object is tagged "Creator".
 */
using System.Collections;
using UnityEngine;

public class Obstacle : MonoBehaviour {
    public int i, j;
    public Rigidbody2D rigid;

    private float angularSpeed;
    private float entryDelay;
    private float boomerangRate;

    private float startingTime;

    Vector2 spdVec;
    Vector2 symmetricVec;

    Vector2 startPos;

    int pattern = 0;
    bool hasContinuousMotion = false;

    void FixedUpdate()
    {
        if (!hasContinuousMotion) return;

        switch (pattern)
        {
            case 1:
                // Pattern 1 starts exactly at startPos (the cosine term cancels symmetricVec at t
                // = 0) and traces an ellipse with axes spdVec and the perpendicular symmetricVec.
                rigid.MovePosition(startPos + spdVec * Mathf.Sin((Time.time - startingTime) * 0.5f * boomerangRate) - symmetricVec * Mathf.Cos((Time.time - startingTime) * 0.5f * boomerangRate) + symmetricVec);
                break;
            case 2:
                // Pattern 2 adds a sideways swing at twice the frequency, scaled by 0.2 times the
                // rate.
                rigid.MovePosition(startPos + spdVec * Mathf.Sin((Time.time - startingTime) * 0.5f * boomerangRate) + symmetricVec * boomerangRate * 0.2f * Mathf.Sin((Time.time - startingTime) * boomerangRate));
                break;
            default:
                // Back and forth along spdVec; boomerang 20 gives rate 2, so the angle grows 1
                // radian per second and a full swing takes about 6.3 s.
                rigid.MovePosition(startPos + spdVec * Mathf.Sin((Time.time - startingTime) * 0.5f * boomerangRate));
                break;
        }
    }

    public void SetMotionElements(int entryTime, int direction, int speed, int frictionOrPattern, int boomerang, int rotation) {
        GetComponent<Collider2D>().enabled = false;
        rigid.transform.GetChild(0).tag = "Trig";
        // Speed is scaled by 0.083 along a direction in degrees; speed 10 at 90 gives roughly (0,
        // 0.83).
        spdVec = (speed * Mathf.Cos(Mathf.Deg2Rad * direction) * Vector2.right * 0.083f) + (speed * Mathf.Sin(Mathf.Deg2Rad * direction) * Vector2.up * 0.083f);
        // Without boomerang the fourth value is friction (drag = value/10); with boomerang it
        // selects the path pattern and drag is zeroed.
        if(boomerang == 0) {
            rigid.angularDrag = (float)frictionOrPattern / 10;
            rigid.drag = (float)frictionOrPattern / 10;
        } else {
            pattern = frictionOrPattern;
            symmetricVec = new Vector2(spdVec.y, -spdVec.x);
            rigid.angularDrag = 0;
            rigid.drag = 0;
        }
        
        // Rotation 3 gives 15 degrees per second; entry 5 gives a 0.5 s delay.
        angularSpeed = rotation * 5;
        entryDelay = (float)entryTime / 10;
        boomerangRate = (float)boomerang / 10;
    }
    
    private IEnumerator ApplyMotion(float time) {
        // Retagged before the delay, so ObstacleDestroyer can remove the obstacle from then on.
        rigid.transform.GetChild(0).tag = "ObsDestroyer";
        yield return new WaitForSeconds(time);
        // startPos is read after a physics step so the path is anchored at the body's position at
        // launch.
        yield return new WaitForFixedUpdate();
        startPos = rigid.position;
        GetComponent<Collider2D>().enabled = true;
        rigid.angularVelocity = angularSpeed;
        if(Mathf.Abs(boomerangRate) > Mathf.Epsilon) {
            startingTime = Time.time;
            hasContinuousMotion = true;
        } else {
            rigid.velocity = spdVec;
        }
    }
    
    public void TriggerMotion() {
        StartCoroutine(ApplyMotion(entryDelay));
    }

    void OnCollisionEnter2D(Collision2D other) {
        if(gameObject.CompareTag("Creator")) {
            return;
        }

        if (other.gameObject == null) {
            return;
        }
        
        hasContinuousMotion = false;
        // After a hit the body slows under drag 0.8.
        rigid.drag = 0.8f;
        rigid.angularDrag = 0.8f;
    }
    
    public void setType(Color c, int size, bool isFriend) {
        GetComponent<SpriteRenderer>().color = c;
        // Multi-cell obstacles also span the gaps between cells: size 2 with a gap of 0.25 scales
        // by 2.25.
        GetComponent<Transform>().localScale = GetComponent<Transform>().localScale * (size + (size - 1) * GameManager.instance.levelGenerator.gap_width);
        rigid.mass = rigid.mass * size;
        // PlayerController ends the game only on Enemy contact.
        gameObject.tag = isFriend ? "Friend" : "Enemy";        
    }
}
