/*
 * Moves the player by relative dragging. OnDown records the touch point relative to the camera and
 * the player's current local position; OnDrag sets the target to that position plus the finger's
 * travel since OnDown; FixedUpdate closes 60% of the remaining gap each physics step while the
 * game runs.
 */
using UnityEngine;

public class TouchController : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one kept.
    /// </summary>
    public static TouchController instance;
    public Rigidbody2D player_rigid;
    public Rigidbody2D camera_rigid;

    Vector3 my_pos;

    Vector3 target_pos = Vector3.forward * 10;
    Vector3 firstTouch_Pos = Vector3.zero;
    Vector3 lastTouch_Pos = Vector3.zero;
    Vector3 m_offset = Vector3.zero;
    Vector3 dist = Vector3.zero;

    bool _isDrag = false;

    void Awake()
    {
        instance = this;
    }

    void FixedUpdate()
    {
        if (GameManager.isRunning)
        {
            calculatePos();
        }
    }

    void Start() {
        player_rigid.MovePosition(transform.localPosition + Vector3.forward * 10);
        firstTouch_Pos = transform.localPosition + Vector3.forward * 10;
        lastTouch_Pos = transform.localPosition + Vector3.forward * 10;
        target_pos = transform.localPosition + Vector3.forward * 10;
    }

    public void SetActive(bool isActive) {
        if (!isActive)
        {
            return;
        }
        player_rigid.velocity = Vector2.zero;
        m_offset = Vector3.zero;
        target_pos = Vector3.zero;
        player_rigid.MovePosition(transform.localPosition + Vector3.forward * 10);
        firstTouch_Pos = transform.localPosition + Vector3.forward * 10;
        lastTouch_Pos = transform.localPosition + Vector3.forward * 10;
        target_pos = transform.localPosition + Vector3.forward * 10;
    }
    
    void calculatePos() {
        my_pos = transform.localPosition;
        Vector2 toTarget = target_pos - my_pos;
        // Each step covers 60% of the remaining distance: a 1-unit gap closes by 0.6, then 0.24,
        // then 0.096; z is dropped by the Vector2 conversion.
        player_rigid.MovePosition(player_rigid.position + toTarget * 0.6f);
    }
    
    public void OnDown() {
        // Touches are ignored during the next-level animation; the first touch starts the run and
        // matches the player's velocity to the camera's.
        if (GameManager.isAnimatingNextLevel) return;

        if (!GameManager.isRunning) {
            GameManager.instance.startGame();
            player_rigid.velocity = camera_rigid.velocity;
        }
        m_offset = transform.localPosition;
        Vector3 mousePos = Input.mousePosition;
        Vector3 newPosition = Camera.main.ScreenToWorldPoint(mousePos);
        newPosition.z = 0;
        // Camera-relative, so camera movement between touches does not count as finger travel.
        firstTouch_Pos = newPosition - Camera.main.transform.position;
        lastTouch_Pos = firstTouch_Pos;
    }
    
    public void OnUp() {
        if (!GameManager.isRunning) return;

        m_offset = transform.localPosition;
        // Release rebases the offset to the player's current spot and keeps the player moving with
        // the camera.
        player_rigid.velocity = camera_rigid.velocity;
    }
    
    public void OnDrag() {
        if (!GameManager.isRunning) return;
        
        Vector3 mousePos = Input.mousePosition;
        Vector3 newPosition = Camera.main.ScreenToWorldPoint(mousePos);
        newPosition.z = 0;
        
        lastTouch_Pos = newPosition - Camera.main.transform.position;
        dist = lastTouch_Pos - firstTouch_Pos;
        target_pos = dist + m_offset;
        // firstTouch_Pos never changes during a drag, so every drag event measures from the
        // touch-down point.
        lastTouch_Pos = firstTouch_Pos;
    }
}
