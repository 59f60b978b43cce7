/*
 * Pulls a piece into the circle and ends the game if its first child touches the ball. The piece
 * starts hidden and is shown once it is within 7 units above GameCtrl.instance.screenPosY.y.
 * Update keeps offset equal to the piece's position minus its first child's position, then runs
 * CheckDistance. CheckDistance sets isBreak the first time CheckParent.isCheck is on and the piece
 * is near the circle. FixedUpdate then pulls the piece in and shrinks it until it is destroyed,
 * and on each step tests the child against the ball.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckChildren : MonoBehaviour {
    public bool isCheckChild;
    public Transform circle;
    public Transform ball;
    /// <summary>
    /// Set by CheckDistance whenever the piece is within reach of the circle; FixedUpdate pulls the
    /// piece in only while this is true.
    /// </summary>
    public bool isMove;
    /// <summary>
    /// Once true, the piece stays under parentTran, and CheckDistance re-tests reach on every frame
    /// without looking at CheckParent.isCheck.
    /// </summary>
    public bool isBreak;
    private Vector3 scale;
    private float speed = 10f;

    private Renderer renderer;
    public Vector3 offset;

    public float distance;

    private Vector2 circlePos = Vector2.zero;
    private Vector2 tranPos = Vector2.zero;
    private Vector2 ballPos = Vector2.zero;


    public CheckParent checkParent;
    public Transform parentTran;
    private Transform childTrans;

    private void Awake() {
        circle = GameObject.FindGameObjectWithTag("Circle").transform;
        ball = GameObject.FindGameObjectWithTag("Player").transform;
        scale = transform.localScale;
        renderer = GetComponent<Renderer>();
        // While hidden, CheckDistance only does the fall-out removal, and FixedUpdate only checks
        // whether to show the piece.
        renderer.enabled = false;
        if (checkParent == null) {
            checkParent = transform.parent.GetComponent<CheckParent>();
        }
        childTrans = transform.GetChild(0);

        offset = transform.position - childTrans.position;
    }

    private void Start() {

    }

    private void OnEnable() {
        if (checkParent == null) {
            checkParent = transform.parent.GetComponent<CheckParent>();
        }
        if (childTrans != null) {
            offset = transform.position - childTrans.position;
        }

        // Re-read on every enable; this is the parent a caught piece is moved under.
        parentTran = checkParent.childParent;
    }

    void Update() {
        if (offset != transform.position - childTrans.position) {
            offset = transform.position - childTrans.position;
        }

        CheckDistance();

    }

    private void CheckDistance() {
        // Position minus offset is the first child's position, so the piece is removed once that
        // child drops below y = -15, even while hidden.
        if (transform.position.y - offset.y < -15) {
            Destroy(transform.gameObject);
        }
        if (!renderer.enabled) {
            return;
        }

        if (checkParent.isCheck && !isBreak) {
            circlePos.x = circle.position.x + offset.x;
            circlePos.y = circle.position.y + offset.y;
            tranPos.x = transform.position.x;
            tranPos.y = transform.position.y;
            // A squared limit of 0.7 is a real distance of about 0.84 units.
            if (Vector2.SqrMagnitude(tranPos - circlePos) <= 0.7f) {
                transform.SetParent(parentTran);
                // Scale is read again after reparenting, because localScale is relative to the new
                // parent. FixedUpdate both shrinks toward half of this value and restores it.
                scale = transform.localScale;
                isMove = true;
                isBreak = true;
            }
            else {
                isMove = false;
            }
        }
        if (isBreak) {
            circlePos.x = circle.position.x + offset.x;
            circlePos.y = circle.position.y + offset.y;
            tranPos.x = transform.position.x;
            tranPos.y = transform.position.y;
            if (Vector2.SqrMagnitude(tranPos - circlePos) <= 0.7f) {
                isMove = true;
            }
            else {
                isMove = false;
            }
        }
    }

    private void FixedUpdate() {
        if (!renderer.enabled) {
            if (transform.position.y <= GameCtrl.instance.screenPosY.y + 7) {
                renderer.enabled = true;
            }
        }
        if (!renderer.enabled) {
            return;
        } 


        if (isMove) {
            // Speed grows by 6 per second while the piece is pulled. At a 0.02 s step, the first
            // step raises it to 10.12, which moves the piece about 20% of the remaining gap.
            speed += Time.fixedDeltaTime * 6;
            transform.position = Vector2.Lerp(transform.position, circle.position + offset, Time.fixedDeltaTime * speed);
            transform.localScale = Vector2.Lerp(transform.localScale, scale * 0.5f, Time.fixedDeltaTime * speed);
            distance = (transform.position - (circle.position + offset)).magnitude;
            if (distance <= 0.3f) {
                // Returning at once is needed because the object is gone, and the ball test below
                // would touch its transform.
                DestroyImmediate(transform.gameObject);
                return;
            }
        }
        else {
            if (transform.localScale != scale) {
                transform.localScale = scale;
            }
            speed = 10f;
        }

        ballPos.x = ball.position.x;
        ballPos.y = ball.position.y + 0.177f;
        // Removing offset tests the first child, not the piece. A squared limit of 0.36 is a 0.6
        // unit radius around a point 0.177 above the ball, and the hit counts only while
        // Balloon.instance.Skin is enabled.
        tranPos.x = transform.position.x - offset.x;
        tranPos.y = transform.position.y - offset.y;
        if (Vector2.SqrMagnitude(tranPos - ballPos) <= 0.36f && Balloon.instance.Skin.enabled) {
            Debug.Log(transform.name + "---" + transform.parent.name + "---" + transform.parent.parent.name + "坐标：" + tranPos + " | " + ballPos + "偏移：" + offset);
            GameCtrl.GameOverEvent();
        }


    }

    void OnBecameVisible1() {

    }
}
