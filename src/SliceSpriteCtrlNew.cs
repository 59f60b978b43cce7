/*
 * Ties a piece's parent to the Circle-tagged object. Awake records the offset and makes sure the
 * parent has a CheckChildrenNew, and each enable turns off this object's colliders. Update1, when
 * called, pulls the parent toward the circle while isMove is set. It destroys the parent on
 * arrival or once this piece falls below y = -15.
 */
using UnityEngine;
using DG.Tweening;

public class SliceSpriteCtrlNew : MonoBehaviour
{
    public Vector3 offset;
    public bool isMove;
    public Transform player;
    public Tweener tweener;
    public Collider2D[] collids;
    public Rigidbody2D rididd, parentRid;
    public Transform parentTran;
    SliceTest sliceTest;
    bool isTrigger;


    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Circle").transform;
        collids = GetComponents<Collider2D>();
        // Parent position minus this one, so a parent at player.position + offset puts this piece
        // on the circle.
        offset = transform.parent.position - transform.position;

        // Needs a grandparent; parentRid stays null if the grandparent has no Rigidbody2D.
        parentRid = transform.parent.parent.GetComponent<Rigidbody2D>();

        if (transform.parent.GetComponent<CheckChildrenNew>() == null)
        {
            // On an active parent, CheckChildrenNew's Awake runs during AddComponent and caches
            // the parent's first child.
            transform.parent.gameObject.AddComponent<CheckChildrenNew>();
        }
    }

    private void OnEnable()
    {
        if (collids == null)
        {
            if (GetComponents<Collider2D>().Length > 0)
            {
                collids = GetComponents<Collider2D>();
            }
        }
        // Colliders are switched off on every enable, not just the first.
        for (int i = 0; i < collids.Length; i++)
        {
            collids[i].enabled = false;
        }
    }

    void Update1()
    {

        if (isMove)
        {
            // Each call covers 10 × fixedDeltaTime of the remaining gap, which is 0.2 at a 0.02 s
            // step.
            transform.parent.position = Vector3.Lerp(transform.parent.position, player.position + offset, Time.fixedDeltaTime * 10);
            if ((transform.parent.position - (player.position + offset)).magnitude <= 0.5f)
            {
                // Within 0.5 units of the target, the whole parent is destroyed.
                Destroy(transform.parent.gameObject);
            }
        }
        if (transform.position.y < -15)
        {
            Destroy(transform.parent.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
    }

    private void OnBecameVisible1()
    {

    }

    private void OnBecameInvisible1()
    {

    }
}
