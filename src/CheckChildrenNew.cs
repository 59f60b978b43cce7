/*
 * Tracks one hidden piece, held as this object's first child, while it scrolls. It shows the piece
 * near the screen and pulls it into the Circle-tagged object once its CheckParentNew has latched
 * and the piece comes within range. It ends the game when the piece touches the Player-tagged
 * ball. Awake and OnEnable cache the targets, the parent link and the offset; Update refreshes the
 * offset and runs CheckDistance, which sets isMove and isBreak; FixedUpdate reads isMove to move
 * the piece and then runs the ball test. Because offset is position minus the child's position,
 * position minus offset is the child's position, so every distance is measured from the child.
 */
using UnityEngine;
using DG.Tweening;

public class CheckChildrenNew : MonoBehaviour
{
    public bool isCheckChild;
    public Transform circle;
    public Transform ball;
    public bool isMove;
    public bool isBreak;
    /// <summary>
    /// Position minus the first child's position; subtracting it from the position gives the
    /// child's world position.
    /// </summary>
    public Vector3 offset;
    public float distance;
    public CheckParentNew checkParent;
    public Transform parentTran;
    /// <summary>
    /// Lerp rate for the pull toward the circle; grows while isMove holds and drops back to 15
    /// otherwise.
    /// </summary>
    float speed = 15;
    Vector2 circlePos = Vector2.zero, tranPos = Vector2.zero, ballPos = Vector2.zero;
    /// <summary>
    /// Hides the inherited Component.renderer; starts disabled and is switched on by FixedUpdate.
    /// </summary>
    new Renderer renderer;

    public Transform childTrans;

    void Awake()
    {
        circle = GameObject.FindGameObjectWithTag("Circle").transform;
        ball = GameObject.FindGameObjectWithTag("Player").transform;
        renderer = GetComponent<Renderer>();
        renderer.enabled = false;

        if (transform.childCount > 0)
        {
            childTrans = transform.GetChild(0);
        }

        // Reads childTrans, so the object needs at least one child at this point.
        offset = transform.position - childTrans.position;
        this.enabled = true;
    }

    void Start()
    {
        if (childTrans == null)
        {
            childTrans = transform.GetChild(0);
        }
    }

    void OnEnable()
    {
        if (checkParent == null)
        {
            checkParent = transform.parent.GetComponent<CheckParentNew>();
        }
        if (childTrans != null)
        {
            offset = transform.position - childTrans.position;
        }
        // Needs checkParent; parentTran becomes the node a caught piece is moved under.
        parentTran = checkParent.childParent;
    }
    // Update is called once per frame
    void Update()
    {
        // The child can move on its own, so the offset is refreshed every frame before distances
        // are measured.
        if (offset != transform.position - childTrans.position)
        {
            offset = transform.position - childTrans.position;
        }
        CheckDistance();
    }

    void CheckDistance()
    {
        // Tests the child's y; Destroy is deferred, so the rest of this frame's checks still run.
        if ((transform.position.y - offset.y) < -15)
        {
            Destroy(transform.gameObject);
        }
        if (!renderer.enabled)
        {
            return;
        }
        // Only once the parent has latched isCheck; 0.61 is a squared radius, about 0.78 units.
        if (checkParent.isCheck && !isBreak)
        {
            circlePos.x = circle.position.x;
            circlePos.y = circle.position.y;
            tranPos.x = transform.position.x - offset.x;
            tranPos.y = transform.position.y - offset.y;
            if (Vector2.SqrMagnitude(tranPos - circlePos) <= 0.61f)
            {
                // Reparenting detaches the piece from its scrolling block; setting isBreak makes
                // this happen once.
                transform.SetParent(parentTran);
                isMove = true;
                isBreak = true;
            }
            else
            {
                isMove = false;
            }
        }
        // After the break, isMove follows the range test each frame, so leaving the radius stops
        // the pull.
        if (isBreak)
        {
            circlePos.x = circle.position.x;
            circlePos.y = circle.position.y;
            tranPos.x = transform.position.x - offset.x;
            tranPos.y = transform.position.y - offset.y;
            if (Vector2.SqrMagnitude(tranPos - circlePos) <= 0.61f)
            {
                isMove = true;
            }
            else
            {
                isMove = false;
            }
        }
    }

    private void FixedUpdate()
    {
        if (!renderer.enabled)
        {
            // Shows the piece once it drops to within 7 units above GameCtrl's screenPosY.y;
            // nothing here hides it again.
            if (transform.position.y <= GameCtrl.instance.screenPosY.y + 7)
            {
                renderer.enabled = true;
            }
        }
        if (!renderer.enabled)
        {
            return;
        }
        if (isMove)
        {
            // Example: at a 0.02 s fixed step, the first step uses 0.02 × 15.04 ≈ 0.30 of the
            // remaining gap.
            speed += Time.fixedDeltaTime * 2;
            // At this target, position minus offset equals circle.position, so the child lands on
            // the circle.
            transform.position = Vector2.Lerp(transform.position, circle.position + offset, Time.fixedDeltaTime * speed);
            distance = (transform.position - (circle.position + offset)).magnitude;
            if (distance <= 0.3f)
            {
                DestroyImmediate(transform.gameObject);
                // The object is gone, so returning skips the ball test that would read its
                // transform.
                return;
            }
        }
        else
        {
            speed = 15;
        }

        ballPos.x = ball.position.x;
        // The ball point is raised by 0.177; contact means the child is within 0.6 units of it
        // while the balloon skin is drawn.
        ballPos.y = ball.position.y + 0.177f;
        tranPos.x = transform.position.x - offset.x;
        tranPos.y = transform.position.y - offset.y;
        if (Vector2.SqrMagnitude(tranPos - ballPos) <= 0.6f * 0.6f
            && Balloon.instance.Skin.enabled)
        {
            // The log reads the grandparent's name, so the piece must still have two ancestors
            // here.
            Debug.Log(transform.name + "---" + transform.parent.name + "---" + transform.parent.parent.name + "坐标：" + tranPos + " | " + ballPos + "偏移：" + offset);
            GameCtrl.GameOverEvent();
        }
    }
    private void OnBecameVisible1()
    {

    }
}
