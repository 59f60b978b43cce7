// Stand-in for Destructible2D: a destructible sprite's pixel count, its collider child, and the quad fracturer that splits it.
using System;
using UnityEngine;

namespace Destructible2D
{
    public class D2dDestructible : MonoBehaviour
    {
        // Solid pixels of this sprite.
        public int AlphaCount = 100;
    }

    // Keeps the sprite's collider on a child object, the first child.
    public class D2dPolygonCollider : MonoBehaviour
    {
        [SerializeField] GameObject child;

        void Awake()
        {
            if (child == null)
            {
                // A copy brings its child along; a first add takes a child named "Collider" or makes one.
                Transform found = transform.Find("Collider");
                if (found != null)
                {
                    child = found.gameObject;
                }
                else
                {
                    child = new GameObject("Collider");
                    child.transform.SetParent(transform);
                    child.transform.localPosition = Vector3.zero;
                    child.transform.localScale = Vector3.one;
                }
            }
            child.transform.SetAsFirstSibling();
            if (child.GetComponent<Collider2D>() == null)
            {
                child.AddComponent<PolygonCollider2D>();
            }
            if (!child.activeSelf)
            {
                child.SetActive(true);
            }
        }
    }

    public static class D2dQuadFracturer
    {
        // Splits the sprite into count pieces on a grid over its area: the original stays as piece 0,
        // copies beside it (same parent) are the rest; the pixels are shared out among them.
        public static void Fracture(D2dDestructible destructible, int count, float irregularity, int seed)
        {
            if (destructible == null || count < 2)
            {
                return;
            }
            var random = new System.Random(seed);
            Transform original = destructible.transform;
            Vector3 center = original.position, size = original.localScale;
            int cols = (int)Math.Ceiling(Math.Sqrt(count)), rows = (count + cols - 1) / cols;
            int total = destructible.AlphaCount;
            for (int i = 0; i < count; i++)
            {
                // Copies wake under the original's parent, as Instantiate with a parent does.
                D2dDestructible piece = i == 0 ? destructible : UnityEngine.Object.Instantiate(destructible, original.parent);
                if (i > 0)
                {
                    piece.name = original.name + " (piece " + i + ")";
                }
                float jx = (float)(random.NextDouble() - 0.5) * irregularity;
                float jy = (float)(random.NextDouble() - 0.5) * irregularity;
                piece.transform.position = center + new Vector3(
                    ((i % cols + 0.5f + jx) / cols - 0.5f) * size.x,
                    ((i / cols + 0.5f + jy) / rows - 0.5f) * size.y, 0);
                piece.AlphaCount = total / count + (i < total % count ? 1 : 0);
            }
        }
    }
}
