/*
 * Turns a sprite into a fracturable object held under a new parent. SliceMethod clones the object
 * to make that parent and gives the clone a CheckParentNew. It moves the original under the clone,
 * swaps its physics and enemy components for Destructible2D ones, and fractures it through
 * CreatSprites after 0.1 s. Update removes the object once its destructible's AlphaCount is zero.
 * SliceParent calls SliceMethod in batches and reads isActive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Destructible2D;

public class SliceNew : MonoBehaviour
{
    GameObject parentObj;
    public int sliceNum = 10;
    bool active = true;
    D2dDestructible destructible;
    new Renderer renderer;
    /// <summary>
    /// Whether the object was active in the hierarchy at Awake.
    /// </summary>
    public bool isActive;
    public Transform childBgRoot;

    void Awake()
    {
        isActive = gameObject.activeInHierarchy;
        try
        {
            // Grandparent; the empty catch covers objects with fewer than two ancestors, such as a
            // clone waking at scene root before SliceMethod reparents it.
            childBgRoot = transform.parent.parent.transform;
        }
        catch { }
        if (GetComponent<D2dDestructible>())
        {
            destructible = GetComponent<D2dDestructible>();
        }
        if (GetComponent<Renderer>())
        {
            renderer = GetComponent<Renderer>();
            renderer.enabled = false;
        }
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (destructible != null && destructible.AlphaCount == 0)
        {
            DestroyImmediate(gameObject);
        }
    }

    [ContextMenu("CreateParent")]
    public void SliceMethod()
    {
        // The clone copies every component, including this one, and sits at scene root until
        // SetParent.
        parentObj = Instantiate(gameObject);
        parentObj.name = transform.name + "PARENT";
        parentObj.transform.localScale = Vector3.one;
        parentObj.transform.SetParent(transform.parent);
        parentObj.transform.position = transform.position;
        CheckParentNew parent = parentObj.AddComponent<CheckParentNew>();
        if (childBgRoot != null)
        {
            // CheckParentNew.Awake keeps a non-null value, so this holder wins whether that Awake
            // ran inside AddComponent or runs later.
            parent.childParent = childBgRoot.Find("ChildBG").transform;
        }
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
        // A coroutine cannot start on an inactive object, so the object is switched on for the
        // fracture and its earlier state is restored afterwards.
        if (!gameObject.activeInHierarchy)
        {
            active = false;
            gameObject.SetActive(true);
        }
        StartCoroutine(CreateSprites(create));
        // The clone keeps neither collider nor sprite, leaving it as an invisible holder.
        DestroyImmediate(parentObj.transform.GetComponent<Collider2D>());
        DestroyImmediate(parentObj.transform.GetComponent<SpriteRenderer>());
    }
    IEnumerator CreateSprites(CreatSprites create)
    {
        yield return new WaitForSeconds(0.1f);
        Debug.Log("-----------++++++++++--------"+gameObject.name);
        create.CreateSprites();
        // If the object started inactive, the holder is switched off instead, which hides the
        // fractured object under it.
        if (!active)
        {
            parentObj.SetActive(false);
            gameObject.SetActive(true);
        }
    }
}
