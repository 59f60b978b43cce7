/*
 * Carries the same slicing steps as SliceNew, minus the CheckParentNew. SliceMethod clones the
 * object to make a holder and moves the original under it. It swaps the original's physics and
 * enemy components for Destructible2D ones and fractures it through CreatSprites after 0.1 s.
 * Awake removes the component at once, so it is gone from any object that wakes at runtime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Destructible2D;

public class SliceTest : MonoBehaviour
{
    GameObject parentObj;
    public int sliceNum = 10;
    bool active = true;

    void Awake()
    {
        // DestroyImmediate removes this component within Awake itself.
        DestroyImmediate(this);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    [ContextMenu("CreateParent")]
    public void SliceMethod()
    {
        parentObj = Instantiate(gameObject);
        parentObj.name = transform.name + "PARENT";
        parentObj.transform.localScale = Vector3.one;
        parentObj.transform.SetParent(transform.parent);
        parentObj.transform.position = transform.position;
        Vector3 temp = transform.localScale;
        transform.SetParent(parentObj.transform);
        DestroyImmediate(transform.GetComponent<Rigidbody2D>());
        DestroyImmediate(transform.GetComponent<Enemy>());
        DestroyImmediate(transform.GetComponent<Collider2D>());
        gameObject.AddComponent<D2dDestructible>();
        gameObject.AddComponent<D2dPolygonCollider>();
        CreatSprites create = GetComponent<CreatSprites>();
        if (create == null)
        {
            create = gameObject.AddComponent<CreatSprites>();
        }
        create.FractureCount = sliceNum;
        // A coroutine cannot start on an inactive object, so the object is switched on first.
        if (!gameObject.activeInHierarchy)
        {
            active = false;
            gameObject.SetActive(true);
        }
        StartCoroutine(CreateSprites(create));
        // The holder keeps no collider or sprite.
        DestroyImmediate(parentObj.transform.GetComponent<Collider2D>());
        DestroyImmediate(parentObj.transform.GetComponent<SpriteRenderer>());
    }
    IEnumerator CreateSprites(CreatSprites create)
    {
        yield return new WaitForSeconds(0.1f);
        create.CreateSprites();
        // Unlike SliceNew, the object itself is switched back off, while the holder stays as it
        // was.
        if (!active)
        {
            gameObject.SetActive(false);
        }
    }
}
