/*
 * Runs SliceNew.SliceMethod for the objects in sliceNews, lowest first, and keeps the parent's
 * Stage disabled meanwhile. Awake sorts the array by world y, chunks needSliceList into parentList
 * and starts InstantiateSlices. After one end-of-frame wait, that coroutine slices in batches
 * whose summed sliceNum reaches 70, then slices the remainder. Update1 processes one chunk every
 * third call and activates members above the screen line. The Stage is re-enabled only when its
 * Height is 35.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Destructible2D;

public class SliceParent : MonoBehaviour
{
    public SliceNew[] sliceNews;
    public Transform parent;
    public bool isFirst;
    public Stage thisStage;
    /// <summary>
    /// Cursor and remaining count used by CheckList.
    /// </summary>
    int index;
    int listNum;
    /// <summary>
    /// Update1's frame counter and current chunk index.
    /// </summary>
    int framNum;
    int i;
    public int num = 0;
    /// <summary>
    /// Batch threshold on the summed sliceNum.
    /// </summary>
    int MaxNum = 70;
    public List<List<SliceNew>> parentList = new List<List<SliceNew>>();
    public List<SliceNew> needSliceList = new List<SliceNew>();
    public float time = 1f;

    void Awake()
    {
        parent = transform.parent.transform;
        // A parent name containing "000" makes Update1 return at once.
        isFirst = parent.name.Contains("000");
        if (transform.parent.GetComponent<Stage>())
        {
            thisStage = transform.parent.GetComponent<Stage>();
        }
        SliceNew temp = null;
        // Bubble sort by world y, ascending; every entry is read, so none may be null.
        for (int i = 0; i < sliceNews.Length - 1; i++)
        {

            for (int j = 0; j < sliceNews.Length - 1 - i; j++)
            {
                if (sliceNews[j].transform.position.y > sliceNews[j + 1].transform.position.y)
                {
                    temp = sliceNews[j];
                    sliceNews[j] = sliceNews[j + 1];
                    sliceNews[j + 1] = temp;
                }
            }
        }
        CheckList();
        StartCoroutine(InstantiateSlices());
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    void CheckList()
    {
        listNum = needSliceList.Count;
        // Example: 37 entries give chunks of 15, 15 and 7 at 0, 15 and 30; 30 entries give 15 and
        // 15; 0 entries give one empty chunk.
        while (listNum > 15)
        {
            List<SliceNew> temp1 = needSliceList.GetRange(index, 15);
            parentList.Add(temp1);
            index += 15;
            listNum -= 15;
        }
        // Always true after the loop, so a last chunk, possibly empty, is always added.
        if (listNum <= 15)
        {
            List<SliceNew> temp1 = needSliceList.GetRange(index, listNum);
            parentList.Add(temp1);
        }
    }

    void Update1()
    {
        if (isFirst)
        {
            return;
        }
        // parentList[i] is indexed directly, so parentList must not be empty.
        if (parentList[i] != null && framNum == 0)
        {
            for (int j = 0; j < parentList[i].Count; j++)
            {
                if (parentList[i][j] != null)
                {
                    if (parentList[i][j].transform.position.y > GameCtrl.instance.screenPosY.y + 7 && parentList[i][j].isActive)
                    {
                        if (!parentList[i][j].gameObject.activeInHierarchy)
                        {
                            parentList[i][j].gameObject.SetActive(true);
                        }
                    }
                }
            }
            framNum = 0;
        }
        framNum++;
        // framNum cycles 0, 1, 2, so a chunk is processed once per three calls before i moves on,
        // wrapping to 0.
        if (framNum > 2)
        {
            i += 1;
            framNum = 0;
            if (i > (parentList.Count - 1))
            {
                i = 0;
            }
        }
    }

    IEnumerator InstantiateSlices()
    {
        Stage stage = transform.parent.GetComponent<Stage>();
        // Needs a Stage on the parent; it stays disabled while slicing runs.
        stage.enabled = false;
        yield return new WaitForEndOfFrame();
        // Scales with the array length and the last frame time, capped at 1.5 s; 20 slices at 0.02
        // s give 0.56.
        time = sliceNews.Length * Time.deltaTime * 1.4f;
        time = Mathf.Min(time, 1.5f);
        // There is no yield inside the loop, so all batches run in the same frame.
        for (int i = 0; i < sliceNews.Length; i++)
        {
            if (sliceNews[i] != null)
            {
                num += sliceNews[i].sliceNum;
                needSliceList.Add(sliceNews[i]);
                // Example: with sliceNum 10 each, every seventh entry brings the sum to 70 and
                // triggers a batch.
                if (num >= MaxNum)
                {
                    for (int k = 0; k < needSliceList.Count; k++)
                    {
                        needSliceList[k].SliceMethod();
                    }
                    needSliceList.Clear();
                    num = 0;
                }
            }
            // The last index flushes what is left, even if that entry is null; if it just
            // triggered a batch, the list is already empty.
            if (i == sliceNews.Length - 1)
            {
                if (needSliceList.Count > 0)
                {
                    for (int k = 0; k < needSliceList.Count; k++)
                    {
                        needSliceList[k].SliceMethod();
                    }
                }
            }
        }
        Debug.Log("++++++++++++++++++++++++++++++++++++");
        if (stage.Height == 35)
        {
            stage.enabled = true;
        }
    }
}
