/*
 * Fractures the destructible sprite reached through this object's first child into FractureCount
 * pieces using Destructible2D's quad fracturer. CreateSprites does this on request; Update1 does
 * it when R is pressed.
 */
using UnityEngine;

public class CreatSprites : MonoBehaviour
{
    private Camera mainCamera;
    /// <summary>
    /// Piece count passed to the fracturer; SliceNew and SliceTest overwrite it with their
    /// sliceNum.
    /// </summary>
    public int FractureCount = 5;
    // Start is called before the first frame update
    void Start()
    {

    }

    protected virtual void Update1()
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }
        if (Input.GetKeyDown(KeyCode.R) && mainCamera != null)
        {
            //2.将Input中返回的鼠标Vector3位置转换成世界坐标
            //2.1创建一个辅助对象mousePosition
            Vector3 mousePosition = Input.mousePosition;
            Vector3 currentPosition = Camera.main.ScreenToWorldPoint(mousePosition);
            // Needs at least one child; GetComponentInParent then searches the collider's object
            // and its ancestors for the destructible.
            Collider2D collider = transform.GetChild(0).GetComponent<Collider2D>();
            if (collider != null)
            {
                var child = collider.GetComponentInParent<Destructible2D.D2dDestructible>();
                if (child != null)
                {
                    Destructible2D.D2dQuadFracturer.Fracture(child,FractureCount,0f,0);
                }
            }
        }
    }
    public void CreateSprites()
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        // Proceeds only when a main camera exists.
        if (mainCamera != null)
        {
            // Same lookup as Update1: first child's collider, then the destructible on it or above
            // it.
            Collider2D collider = transform.GetChild(0).GetComponent<Collider2D>();
            if (collider != null)
            {
                var child = collider.GetComponentInParent<Destructible2D.D2dDestructible>();
                if (child != null)
                {
                    Destructible2D.D2dQuadFracturer.Fracture(child, FractureCount, 0f, 0);
                }
            }
        }
    }
}
