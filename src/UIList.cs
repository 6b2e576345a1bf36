/*
 * Scrollable list of pooled GameObjects placed in a ScrollRect's content. Items come from
 * ObjectPool and are placed either on a grid by their index (Add, via GetCell) or stacked right
 * below the previous item (AddDown); Data keeps them in order and is what queries, updates and
 * removals walk. UpdateData reuses existing items, returns extras to the pool and adds any
 * shortfall. Each frame, Update sizes the content to the lowest item when no LayoutGroup does it
 * and, with a gamepad, scrolls the selected item into view.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using System.Linq;

[RequireComponent(typeof(ScrollRect))]
public class UIList : ConsoleScroll ,IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Items in display order; indexes into Data are the ones used by Get, Select, Remove and the
    /// offset of UpdateData.
    /// </summary>
    public List<GameObject> Data { get; } = new List<GameObject>();
    
    public bool IsBindRNav = false; //시험운영중

    /// <summary>
    /// Turns off the gamepad scroll-to-selection step in Update.
    /// </summary>
    public bool NoAdjust = false;

    public bool OffAutoActive = false;

    /// <summary>
    /// When set, Update scrolls to items Checker accepts instead of only to the EventSystem
    /// selection.
    /// </summary>
    public AdjustChecker Checker;

    /// <summary>
    /// Last item scrolled to; Update stops when it meets this item again, so each newly focused
    /// item is adjusted once.
    /// </summary>
    GameObject PreSelected;
    
    public GameObject Selected
    {
        // Null when the selected object is not in this list.
        get => Data.FirstOrDefault(s => s == EventSystem.current.currentSelectedGameObject);
    }
    public int SelectedIndex
    {
        // -1 when the selection is outside this list.
        get => Data.FindIndex(s => s == EventSystem.current.currentSelectedGameObject);
    }
    /// <summary>
    /// List 오브젝트를 Return
    /// </summary>
    public GameObject Get(int idx)
    {
        if (idx < 0 || idx >= Data.Count){ return null; }
        return Data[idx];
    }
    public delegate bool FindFunc(GameObject obj);
    public delegate bool AdjustChecker(GameObject obj);
    public delegate bool Pred(GameObject obj);
    /// <summary>
    /// 함수 조건을 만족하는 오브젝트를 return
    /// 만족하는 오브젝트가 없다면 null return
    /// </summary>
    public GameObject Find(FindFunc func)
    {
        foreach(var o in Data)
        {
            if(func(o)){ return o; }
        }
        return null;
    }
    /// <summary>
    /// 최대로 전시할 수 있는 아이템 수 계산
    /// </summary>
    /// <returns></returns>
    public int MaxCount(GameObject prefab)
    {
        RectTransform rt = prefab.GetComponent<RectTransform>();
        var itemW = rt.rect.width;
        var itemH = rt.rect.height;
        
        // Counts whole items across and down: a 500x300 list with 100x60 items gives 5 x 5 = 25.
        int xNum = Mathf.FloorToInt(GetComponent<RectTransform>().rect.width / itemW);
        int yNum = Mathf.FloorToInt(GetComponent<RectTransform>().rect.height / itemH);
        
        return xNum * yNum;
    }
    /// <summary>
    /// xIndex, yIndix를 최대로 배치시킨 사이즈를 리사이즈
    /// </summary>
    public void FitBest()
    {
        float maxW = 0;
        float maxH = 0;
        foreach(var o in Data)
        {
            RectTransform rt = o.GetComponent<RectTransform>();
            // Items extend downward from the top, so y is negated: an item at y -120 with height
            // 60 reaches 180.
            maxW = Mathf.Max(maxW, rt.anchoredPosition.x + rt.rect.width);
            maxH = Mathf.Max(maxH, -rt.anchoredPosition.y + rt.rect.height);
        }
        // Resizes this object's own RectTransform, while FitHeight resizes the scroll content.
        GetComponent<RectTransform>().sizeDelta = new Vector2(maxW, maxH);
    }
    /// <summary>
    /// Y Index를 최대로 배치시킨 사이즈로 Height만 리사이즈
    /// </summary>
    public void FitHeight()
    {
        var h = 0f;
        foreach(var o in Data)
        {
            RectTransform rt = o.GetComponent<RectTransform>();
            h = Mathf.Max(h, -rt.anchoredPosition.y + rt.rect.height);
        }
        GetComponent<ScrollRect>().content.sizeDelta = new Vector2(GetComponent<ScrollRect>().content.sizeDelta.x, h);
    }

    /// <summary>
    /// 해당 리스트 내부 있던 오브젝트 모두 제거
    /// </summary>
    public void Clear()
    {
        foreach(var o in Data)
        {
            // Items are returned to the pool, not destroyed.
            ObjectPool.Push(o);
        }
        Data.Clear();
        SetY(0);
    }

    public delegate void ApplyFunc(GameObject obj);
    public void Apply(ApplyFunc apply)
    {
        foreach(var obj in Data)
        {
            apply(obj);
        }
    }

    public delegate void Render<T>(GameObject obj, T data);

    /// <summary>
    /// 데이터 수만큼 기존 아이템을 갱신하고, 남는 아이템은 제거하며 부족분은 추가한다
    /// </summary>
    public void UpdateData<T>(GameObject prefab, Render<T> render, List<T> data, int offset = 0)
    {
        if (data == null) { return; }
        for(int i = 0; i < Mathf.Min(data.Count, Data.Count - offset); i++)
        {
            render(Data[i + offset], data[i]);
        }

        // When the list will shrink and the selected index is at or past data.Count, focus moves
        // to the item at index data.Count - 1 before the extras are pooled.
        if(data.Count > 0 && Data.Count - offset > data.Count && SelectedIndex >= data.Count)
        {
            InputHandler.Focused = Data[data.Count - 1];
        }

        // Extras are removed from the end, so the items that stay keep their positions.
        while(Data.Count - offset > data.Count)
        {
            ObjectPool.Push(Data[Data.Count - 1]);
            Data.RemoveAt(Data.Count - 1);
        }

        // Adding continues at the first data entry that had no item to reuse.
        for(int i = Data.Count - offset; i < data.Count; i++)
        {
            Add(prefab, render, data[i]);
        }
    }
    /// <summary>
    /// Same reuse-and-trim rules as UpdateData, but missing items are stacked below the last one
    /// with AddDown.
    /// </summary>
    public void UpdateDownData<T>(GameObject prefab, Render<T> render, List<T> data, int offset = 0)
    {
        if (data == null) { return; }
        for(int i = 0; i < Mathf.Min(data.Count, Data.Count - offset); i++)
        {
            render(Data[i + offset], data[i]);
        }

        if(data.Count > 0 && Data.Count - offset > data.Count && SelectedIndex >= data.Count)
        {
            InputHandler.Focused = Data[data.Count - 1];
        }

        while(Data.Count - offset > data.Count)
        {
            ObjectPool.Push(Data[Data.Count - 1]);
            Data.RemoveAt(Data.Count - 1);
        }

        for(int i = Data.Count - offset; i < data.Count; i++)
        {
            AddDown(prefab, render, data[i]);
        }
    }

    public bool Remove(int idx)
    {
        // Items after the removed one move up by its height to close the gap, which suits a single
        // vertical column. Focus then goes to the next selectable item at or after idx, else the
        // nearest one before it; false means none is selectable.
        var addY = Data[idx].GetComponent<RectTransform>().rect.height;
        for(int i = idx + 1; i < Data.Count; i++)
        {
            RectTransform rt = Data[i].GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y + addY);
        }
        ObjectPool.Push(Data[idx]);
        Data.RemoveAt(idx);
        for(int i = idx; i < Data.Count; i++)
        {
            if(Data[i].GetComponent<Selectable>())
            {
                InputHandler.Focused = Data[i];
                return true;
            }
        }
        for(int i = idx - 1; i >= 0; i--)
        {
            if(Data[i].GetComponent<Selectable>())
            {
                InputHandler.Focused = Data[i];
                return true;
            }
        }
        return false;
    }

    public void Init<T>(GameObject prefab, Render<T> render, List<T> data)
    {
        // Everything is cleared first, so a null list leaves the list empty.
        Clear();
        if(data == null) { return; }
        AddRange(prefab, render, data);
    }
    
    public void AddRange<T>(GameObject prefab, Render<T> render, List<T> data)
    {
        foreach(var o in data)
        {
            Add(prefab, render, o);
        }
    }

    public void AddDownRange<T>(GameObject prefab, Render<T> render, List<T> data)
    {
        foreach(var o in data)
        {
            AddDown(prefab, render, o);
        }
    }

    /// <summary>
    /// 최종적으로 추가된 오브젝트를 반환
    /// Prefab의 원본 index와 call order는 무의미
    /// </summary>
    public GameObject Add<T>(GameObject prefab, Render<T> render, T data)
    {
        RectTransform prefabRT = prefab.GetComponent<RectTransform>();
        var x = prefabRT.rect.width;
        var y = prefabRT.rect.height;

        // The prefab is not in Data, so GetCell returns the next free index, Data.Count. Example:
        // one column, item height 50 and 3 items put the new one at cell (0, 3), y -150.
        var cell = GetCell(prefab);
        
        var obj = ObjectPool.Pull(prefab);
        obj.GetComponent<RectTransform>().SetParent(GetComponent<ScrollRect>().content, false);
        obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(x * cell.x, -y * cell.y);
        if(render != null)
        {
            render(obj, data);
        }

        Data.Add(obj);

        return obj;
    }

    public GameObject AddDown<T>(GameObject prefab, Render<T> render, T data)
    {
        prefab.GetComponent<RectTransform>();

        var obj = ObjectPool.Pull(prefab);
        obj.GetComponent<RectTransform>().SetParent(GetComponent<ScrollRect>().content, false);
        // Places the new item directly under the last one at x 0, using the last item's actual
        // height, so rows of different heights stack without gaps.
        if (Data.Count > 0)
        {
            var lastRT = Data[Data.Count - 1].GetComponent<RectTransform>();
            obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, lastRT.anchoredPosition.y - lastRT.rect.height);
        }
        else
        {
            obj.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }

        if(render != null)
        {
            render(obj, data);
        }

        Data.Add(obj);
        return obj;
    }
    /// <summary>
    /// Maximum number of columns GetCell will use.
    /// </summary>
    public int WLimit = 1;
    public Vector2Int GetCell(GameObject obj)
    {
        RectTransform rt = obj.GetComponent<RectTransform>();
        // Width is kept at least 1 so the division below cannot be by zero.
        var prefabW = Mathf.Max(1,rt.sizeDelta.x);
        var prefabH = rt.sizeDelta.y;

        
        var containerW = GetComponent<RectTransform>().rect.width;
        var containerH = GetComponent<RectTransform>().rect.height;
        

        // Columns are capped by WLimit (1 by default, giving a single column). xNum is kept at
        // least 1 so the modulo below has a nonzero divisor.
        var xNum = Mathf.Max(1, Mathf.Min(WLimit, Mathf.FloorToInt(containerW / prefabW)));
        var yNum = Mathf.FloorToInt(containerH / prefabH);

        // An object not yet in Data gets index Data.Count, the slot it would take if appended.
        var idx = Data.FindIndex(o => o == obj);
        if(idx == -1)
        {
            idx = Data.Count;
        }

        // Cells fill row by row: with 3 columns, index 7 gives column 1, row 2.
        return new Vector2Int(idx % xNum, idx / xNum);
    }

    public void Select(int index)
    {
        // Indexes past the end are ignored; focus is set through InputHandler.
        if(index >= Data.Count)
        {
            return;
        }
        InputHandler.Focused = Data[index];
    }

    public void Reorder()
    {
        // Chains ListAutoPosition items: the first is pinned at the origin with no Up, each later
        // one gets the previous item's RectTransform as Up. Items without the component are
        // skipped but still act as Up for the next item.
        for(int i = 0; i < Data.Count; i++)
        {
            var listElem = Data[i].GetComponent<ListAutoPosition>();
            if(listElem != null)
            {
                if(i == 0)
                {
                    listElem.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    listElem.Up = null;
                }
                else
                {
                    listElem.Up = Data[i-1].GetComponent<RectTransform>();
                }
            }
        }
    }

    void Start()
    {
        if(IsBindRNav)
        {
            // Needs an object tagged InputHandler in the scene when IsBindRNav is on.
            InputHandler h = GameObject.FindGameObjectWithTag("InputHandler").GetComponent<InputHandler>();
            h.BindAxis(AxisType.RNav, 0, OnRNav);
        }
    }
    Vector2 NavDir;
    void OnRNav(InputValue value)
    {
        var v = value.Get<Vector2>();
        // Only the latest stick value is stored; Update acts on it every frame while the stick is
        // held.
        NavDir = v;
    }

    void Update()
    {
        if(IsBindRNav)
        {
            // Stick down past -0.5 scrolls down and up past 0.5 scrolls up, repeating each frame.
            if(NavDir.y < -0.5f) { MoveDown(); }
            if(NavDir.y > 0.5f) { MoveUp(); }
        }
        
        RectTransform contentRT = GetComponent<ScrollRect>().content;
        // When a LayoutGroup sizes the content, this height calculation is skipped.
        if(!contentRT.GetComponent<LayoutGroup>())
        {
            int maxHeight = 0;
            foreach (var o in Data)
            {
                RectTransform rt = o.GetComponent<RectTransform>();
                var posY = -rt.anchoredPosition.y + rt.rect.height;
                maxHeight = (int)Mathf.Max(maxHeight, posY);
            }
            contentRT.sizeDelta = new Vector2(contentRT.sizeDelta.x, maxHeight);
        }

        if(NoAdjust){ return; }
        // The scroll-to-selection step runs only with gamepad input, so mouse or touch scrolling
        // is left alone.
        if(!InputHandler.IsPad){ return; }


        foreach(var o in Data)
        {
            RectTransform rt = o.GetComponent<RectTransform>();
            var posY = -rt.anchoredPosition.y + rt.rect.height;
            // Candidates are the items Checker accepts when a Checker is set, otherwise only the
            // EventSystem's current selection.
            if(Checker != null || EventSystem.current.currentSelectedGameObject == o)
            {
                if(Checker == null || Checker(o))
                {
                    // Returning here ends the whole loop, so an unchanged selection does not
                    // re-adjust the scroll every frame.
                    if(o == PreSelected)
                    {
                        return;
                    }
                    PreSelected = o;
                    
                    //rt가 ScrollRect보다 작으면 y위치를 0으로
                    if(GetComponent<ScrollRect>().viewport.rect.height > posY)
                    {
                        // An item whose bottom lies within the viewport height is adjusted with 0
                        // as its top; a deeper item uses its own top and bottom edges.
                        AdjustY(0, posY);
                    }
                    else
                    {
                        AdjustY(-rt.anchoredPosition.y, posY);
                    }
                }
            }
        }
    }

    public void OnBeginDrag(PointerEventData data)
    {
        // Dragging stops scroll inertia and disables the ScrollRect so it does not move with the
        // drag; OnEndDrag turns it back on.
        GetComponent<ScrollRect>().StopMovement();
        GetComponent<ScrollRect>().enabled = false;
    }
    
    public void OnEndDrag(PointerEventData data)
    {
        GetComponent<ScrollRect>().enabled = true;
    }

}
