/*
 * Latches a one-time flag the first time this object comes within 9 units of the Circle-tagged
 * object. It destroys itself once it falls below y = -20.
 */
using UnityEngine;

public class CheckParent : MonoBehaviour
{
    public bool isCheck;
    public Transform circle;
    public Transform ball;
    public Transform childParent;
    public bool isBreak;
    Vector2 circlePos = Vector2.zero, tranPos = Vector2.zero;

    void Awake()
    {
        if (childParent == null)
        {
            // Default holder is the grandparent's child named "ChildBG"; this needs two ancestors.
            childParent = transform.parent.parent.transform.Find("ChildBG");
        }
        circle = GameObject.FindGameObjectWithTag("Circle").transform;
        ball = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Start()
    {

    }

    void OnEnable()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if(transform.position.y < - 20)
        {
            Destroy(transform.gameObject);
        }
        // Once latched, isCheck stays true and the distance test stops.
        if (isBreak)
        {
            return;
        }
        circlePos.x = circle.position.x;
        circlePos.y = circle.position.y;
        tranPos.x = transform.position.x;
        tranPos.y = transform.position.y;
        // 81 is 9 squared and is compared with the squared xy distance.
        if (Vector2.SqrMagnitude(tranPos - circlePos) <= 81)
        {
            isCheck = true;
            isBreak = true;
        }
        else
        {
            isCheck = false;
        }
    }
}
