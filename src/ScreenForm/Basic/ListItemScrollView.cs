/*
 * Recycling list for rank rows, each 100 units tall, using a fixed pool of at most ItemNum item
 * objects. The content height comes from the rank data count. LoadItem lays the pool out around
 * the start row. Update watches the content's y position and moves the top item to the bottom, or
 * the bottom item to the top, as rows scroll past. Each moved item is handed to callBack with its
 * row index so the subscriber can fill it in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ListItemScrollView : MonoBehaviour
{
    public int StartIndex;

    public GameObject ItemObj;

    private RectTransform transView;

    private Vector3 FirstPosView;

    public ScrollRect scroll;

    /// <summary>
    /// Receives the row index, the data index and the item object; LoadItem deactivates each item
    /// just before calling it.
    /// </summary>
    public System.Action<int, int, GameObject> callBack;

    public int ItemNum = 10;

    /// <summary>
    /// Sets where recycling stops and offsets the row index given to items recycled to the bottom.
    /// </summary>
    public int MaxPlayer = 10;

    public float FirstPos;

    /// <summary>
    /// Pool row currently at the top; Update compares the content y with indextest*100 and
    /// (indextest+1)*100.
    /// </summary>
    private int indextest;

    /// <summary>
    /// Read from the rank data on every access, so a change in the count affects the next layout or
    /// scroll check.
    /// </summary>
    private int maxlistItems
    {
        get { return LLParseManagerOURS.Instance.RankDatas.Count; }
    }

    /// <summary>
    /// Pool items in order from top to bottom; index 0 is the topmost.
    /// </summary>
    private List<GameObject> SubItem = new List<GameObject>();

    private void Awake()
    {
        transView = GetComponent<RectTransform>();
        FirstPosView = transView.localPosition;
        // Raises the content by 100 per skipped row so the start row shows at the top; for example
        // StartIndex 10 in 30 rows gives GetStartIndex 7, which raises it by 700.
        transView.localPosition = FirstPosView + new Vector3(0, 100 * GetStartIndex(StartIndex), 0);
        transView.sizeDelta = new Vector2(transView.sizeDelta.x, maxlistItems * 100);
        LoadItem();
        indextest = GetStartIndex(StartIndex);
    }

    /// <summary>
    /// Repeats the Awake setup relative to the FirstPosView captured in Awake, reusing pooled
    /// objects through LoadItem.
    /// </summary>
    public void IniteStartView()
    {
        transView.localPosition = FirstPosView + new Vector3(0, 100 * GetStartIndex(StartIndex), 0);
        transView.sizeDelta = new Vector2(transView.sizeDelta.x, maxlistItems * 100);
        LoadItem();
        indextest = GetStartIndex(StartIndex);
    }

    private void Update()
    {
        // The top row has scrolled fully out above the view; for example with indextest 3 this
        // happens once y exceeds 400.
        if (transView.localPosition.y > (indextest + 1) * 100)
        {
            if (indextest < maxlistItems - MaxPlayer)
            {
                if (SubItem.Count > 0)
                {
                    GameObject tempFirstObj = SubItem[0];
                    GameObject tempLastObj = SubItem[SubItem.Count - 1];
                    // Places the old top item 100 units below the current last item, then rotates
                    // it to the end of the pool.
                    tempFirstObj.GetComponent<RectTransform>().localPosition = tempLastObj.GetComponent<RectTransform>().localPosition + new Vector3(0f, -100, 0);
                    SubItem.RemoveAt(0);
                    SubItem.Add(tempFirstObj);
                    indextest += 1;
                    bool isRemove = false;
					// At the final recycle position the items with index above Count-4 are hidden
					// (indices 7, 8 and 9 for a pool of 10); if the moved item is among them it is
					// not refilled.
					if (indextest == maxlistItems - MaxPlayer) {
						for (int i = 0; i < SubItem.Count; i++) {
							if (i > SubItem.Count - 4) {
								SubItem [i].SetActive (false);
								if (SubItem [i] == tempFirstObj) {
									isRemove = true;
								}
							}
						}
					}
                    if (!isRemove)
                    {
                        if ((indextest > 0) && (indextest < maxlistItems - 8))
                        {
                            tempFirstObj.gameObject.SetActive(true);
                            if (callBack != null)
                            {
                                // For example indextest 3 with MaxPlayer 10 fills the moved item
                                // with row 15.
                                int showIndex = indextest + MaxPlayer + 2;
                                callBack(showIndex, showIndex, tempFirstObj);
                            }
                        }
                    }
                }
            }

        }
        // The content has moved down past the top row, so the last item moves above the first and
        // takes row indextest-1.
        if (transView.localPosition.y < indextest * 100)
        {
            if (indextest > 0)
            {
                if (SubItem.Count > 0)
                {
                    GameObject tempFirstObj = SubItem[0];
                    GameObject tempLastObj = SubItem[SubItem.Count - 1];
                    SubItem.RemoveAt(SubItem.Count - 1);
                    SubItem.Insert(0, tempLastObj);
                    tempLastObj.GetComponent<RectTransform>().localPosition = tempFirstObj.GetComponent<RectTransform>().localPosition + new Vector3(0f, 100, 0);
                    indextest -= 1;
                    if (indextest >= 0 && indextest < maxlistItems)
                    {
                        tempLastObj.gameObject.SetActive(true);
                        if (callBack != null)
                        {
                            callBack(indextest, indextest, tempLastObj);
                        }
                    }
                }
            }
        }
    }

    public void LoadItem()
    {
        // Collects the positioned items in order so SubItem can be rebuilt after the loop.
        SubRecTrans = new RectTransform[ItemNum];
        // Stops at the smaller of ItemNum and the row count; existing pool items are reused and
        // only the shortfall is instantiated from ItemObj.
        for (int i = 0, j = 0; i < ItemNum && j < maxlistItems; i++, j++)
        {
            GameObject subItem = null;
            if (SubItem.Count > i)
            {
                subItem = SubItem[i].gameObject;
            }
            else
            {
                subItem = Instantiate(ItemObj);
            }
            subItem.transform.parent = this.transform;
            subItem.transform.localScale = Vector3.one;
            RectTransform _rectTran = subItem.GetComponent<RectTransform>();
            // More than three rows after StartIndex lays the items down from the start row;
            // otherwise, if there are more rows than the pool, the pool sits on the last ItemNum
            // rows; else it starts at row 0. Example: StartIndex 10 puts item i at y
            // -40-100*(7+i).
            if (maxlistItems - StartIndex > 3)
            {
                _rectTran.localPosition = new Vector3(303, -40 + -100 * (GetStartIndex(StartIndex) + i), 0);    
            }else if (maxlistItems - ItemNum > 0)
            {
                if (i == 0)
                    transView.localPosition = new Vector3(transView.localPosition.x, transView.localPosition.y + 100 * (maxlistItems - 9), transView.localPosition.z);
                _rectTran.localPosition = new Vector3(303, -40 + -100 * (maxlistItems - ItemNum + i), 0);
            }else
            {
                _rectTran.localPosition = new Vector3(303, -40 + -100 * (i), 0);
            }
            if (GetStartIndex(StartIndex) + i >= maxlistItems)
            {
                if (GetStartIndex(StartIndex) + i >= 0)
                {
                    // For a row past the data, the data index is the distance past the end,
                    // clamped to 0..maxlistItems-1; for example 12 rows and row 13 give 1.
                    int index = Mathf.Abs(maxlistItems - (GetStartIndex(StartIndex) + i));
                    index = Mathf.Min(index, maxlistItems - 1);
                    if (index < 0)
                        index = 0;
                    subItem.gameObject.SetActive(false);
                    if (callBack != null)
                    {
                        callBack(GetStartIndex(StartIndex) + i, index, subItem);
                    }
                }
            }
            else
            {
                if (GetStartIndex(StartIndex) + i >= 0)
                {
                    subItem.gameObject.SetActive(false);
                    if (callBack != null)
                    {
                        int showIndex = GetStartIndex(StartIndex) + i;
                        callBack(showIndex, showIndex, subItem);
                    }
                }
            }
            SubRecTrans[i] = _rectTran;
        }
        // Slots left null when the loop stopped early are skipped, so the pool holds only items
        // positioned by this pass.
        SubItem.Clear();
        for (int m = 0; m < SubRecTrans.Length; m++)
        {
            if (SubRecTrans[m] != null)
            {
                SubItem.Add(SubRecTrans[m].gameObject);
            }
        }
    }

    RectTransform[] SubRecTrans;

    /// <summary>
    /// Below 5 starts at 0; with 1 to 3 rows left after _start it starts at maxlistItems-ItemNum,
    /// floored at 0; otherwise it keeps three rows above _start. Examples: 2 gives 0; 30 rows with
    /// _start 28 and ItemNum 10 gives 20; 10 gives 7.
    /// </summary>
    public int GetStartIndex(int _start)
    {
        int index = 0;
        if (_start < 5)
        {
            index = 0;
        }
        else if (maxlistItems - _start > 0 && maxlistItems - _start <= 3)
        {
            index = maxlistItems - ItemNum;
            if (index <= 0)
                index = 0;
        }
        else
        {
            index = _start - 3;
        }

        return index;
    }
}
