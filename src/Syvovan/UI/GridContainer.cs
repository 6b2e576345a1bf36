/*
 * Instantiates prefab cells as children, keeps them in Data, and places each one by its index
 * through GetCell. Init rebuilds all cells from a list. UpdateData re-renders the existing cells
 * in place and then trims or appends to match the new count. The Fit methods resize the container
 * to its cells, and selection is read from and written to the EventSystem.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

#nullable enable

namespace Syvovan.UI
{
    /// <summary>
    /// ReorderableList보다 상속 도입을 줄이거나
    /// 할당 제어를 통해 성능 이슈를 개선하고자 함
    /// 
    /// UI Element에 AddData 호출하도록 강제를 없애고 가볍게 적용할 수 있도록 하고자 함
    /// </summary>
    public class GridContainer : MonoBehaviour
    {
        public List<GameObject> Data { get; } = new List<GameObject>();
        /// <summary>
        /// Width and Height give the column and row counts used by GetCell. A value of -1 means the
        /// count is derived from the container rect or collapses to a single row or column,
        /// depending on UpDown.
        /// </summary>
        public int Width = 0;
        public int Height = 0;
        /// <summary>
        /// When true, cells fill column by column, top to bottom. When false, they fill row by row,
        /// left to right.
        /// </summary>
        public bool UpDown = false;

        /// <summary>
        /// Null when the EventSystem selection is not one of this grid's cells.
        /// </summary>
        public GameObject? Selected
        {
            get
            {
                foreach (var data in Data)
                {
                    if (data == EventSystem.current.currentSelectedGameObject)
                        return data;
                }

                return null;
            }
        }

        public int SelectedIndex
        {
            get
            {
                for (int i = 0; i < Data.Count; ++i)
                {
                    if (Data[i] == EventSystem.current.currentSelectedGameObject)
                        return i;
                }

                return -1;
            }
        }

        public GameObject? Get(int idx)
        {
            if (idx < 0 || idx >= Data.Count)
                return null;

            return Data[idx];
        }

        public delegate void ApplyFunc(GameObject obj);
        public delegate bool FindFunc(GameObject obj);
        public delegate void Render<T>(GameObject obj, T data);

        public GameObject? Find(FindFunc func)
        {
            foreach (var obj in Data)
            {
                if (func(obj))
                    return obj;
            }

            return null;
        }

        /// <summary>
        /// Floors each axis separately. For example, a 500x300 container with a 100x80 prefab gives
        /// 5 × 3 = 15.
        /// </summary>
        public int MaxCount(GameObject prefab)
        {
            RectTransform self = this.GetComponent<RectTransform>();
            RectTransform rect = prefab.GetComponent<RectTransform>();

            var xSize = rect.rect.width;
            var ySize = rect.rect.height;

            int xCount = Mathf.FloorToInt(self.rect.width / xSize);
            int yCount = Mathf.FloorToInt(self.rect.height / ySize);

            return xCount * yCount;
        }

        /// <summary>
        /// Cells extend right and down from their anchored position, so the extent is x + width and
        /// -y + height. A 100x80 cell at (200, -160) needs 300 by 240.
        /// </summary>
        public void FitBest()
        {
            float maxX = 0f;
            float maxY = 0f;

            foreach (GameObject obj in Data)
            {
                RectTransform rect = obj.GetComponent<RectTransform>();

                maxX = Mathf.Max(maxX, rect.anchoredPosition.x + rect.rect.width);
                maxY = Mathf.Max(maxY, -rect.anchoredPosition.y + rect.rect.height);
            }

            this.GetComponent<RectTransform>().sizeDelta = new Vector2(maxX, maxY);
        }

        public void FitWidth()
        {
            float maxX = 0f;

            foreach (GameObject obj in Data)
            {
                RectTransform rect = obj.GetComponent<RectTransform>();

                maxX = Mathf.Max(maxX, rect.anchoredPosition.x + rect.rect.width);
            }

            this.GetComponent<RectTransform>().sizeDelta = new Vector2(maxX, this.GetComponent<RectTransform>().sizeDelta.y);
        }

        public void FitHeight()
        {
            float maxY = 0f;

            foreach (GameObject obj in Data)
            {
                RectTransform rect = obj.GetComponent<RectTransform>();

                maxY = Mathf.Max(maxY, -rect.anchoredPosition.y + rect.rect.height);
            }
            
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(this.GetComponent<RectTransform>().sizeDelta.x, maxY);
        }

        public void Clear()
        {
            foreach (var data in Data)
                Destroy(data);

            Data.Clear();
        }

        public void Apply(ApplyFunc apply)
        {
            foreach (var obj in Data)
                apply(obj);
        }

        /// <summary>
        /// Null data leaves the grid untouched, while Init clears first. The first min(old, new)
        /// cells are reused and only re-rendered.
        /// </summary>
        public void UpdateData<T>(GameObject prefab, Render<T> render, List<T>? data)
        {
            if (data == null)
                return;

            for (int i = 0; i < Mathf.Min(data.Count, Data.Count); ++i)
                render(Data[i], data[i]);

            // 갯수가 줄어드는 경우
            if (Data.Count > data.Count)
            {
                // Moves the selection off a cell about to be destroyed. With 10 cells, cell 8
                // selected and 5 items, Data[4] gets selected. An empty list gets no reselection.
                if (data.Count > 0 && Data.Count > data.Count && SelectedIndex >= data.Count)
                {
                    InputHandler.Focused = Data[data.Count - 1];
                    EventSystem.current.SetSelectedGameObject(Data[data.Count - 1]);
                }

                while (Data.Count > data.Count)
                {
                    Destroy(Data[Data.Count - 1]);
                    Data.RemoveAt(Data.Count - 1);
                }
            }
            else if (Data.Count < data.Count)
            {
                // Add places each new cell at the next free index, so appending continues the
                // existing grid layout.
                for (int i = Data.Count; i < data.Count; ++i)
                    Add(prefab, render, data[i]);
            }
        }

        public void Init<T>(GameObject prefab, Render<T> render, List<T>? data)
        {
            Clear();

            if (data == null)
                return;

            foreach (var dat in data)
                Add(prefab, render, dat);
        }

        public GameObject Add<T>(GameObject prefab, Render<T> render, T data)
        {
            RectTransform rect = prefab.GetComponent<RectTransform>();

            var xSize = rect.rect.width;
            var ySize = rect.rect.height;

            // The cell is computed before instantiating. The prefab is not in Data, so GetCell
            // maps it to index Data.Count, the next free slot.
            var pos = GetCell(prefab);

            var created = Instantiate(prefab);
            // SetParent with false keeps the prefab's local layout values rather than its world
            // position.
            created.GetComponent<RectTransform>().SetParent(this.transform, false);
            created.GetComponent<RectTransform>().anchoredPosition = new Vector2(xSize * pos.x, -ySize * pos.y);

            if (render != null)
                render(created, data);

            Data.Add(created);

            return created;
        }

        /// <summary>
        /// The column count is floor(container width / cell width), whatever Width holds. A
        /// 500-wide grid of 100-wide cells is rightmost at x == 4.
        /// </summary>
        public bool IsRightMost(GameObject obj)
        {
            var xSize = obj.GetComponent<RectTransform>().sizeDelta.x;
            int xMax = Mathf.FloorToInt(this.GetComponent<RectTransform>().rect.width / xSize);

            var now = GetCell(obj);
            return now.x == xMax - 1;
        }

        /// <summary>
        /// With UpDown false and Width 3, index 7 gives (1, 2). With UpDown true, both sizes -1 and
        /// yMax 4, index 6 gives (1, 2).
        /// </summary>
        public Vector2Int GetCell(GameObject obj)
        {
            RectTransform rectTransform = obj.GetComponent<RectTransform>();
            var xSize = rectTransform.sizeDelta.x;
            var ySize = rectTransform.sizeDelta.y;

            int xMax = Mathf.FloorToInt(this.GetComponent<RectTransform>().rect.width / xSize);
            int yMax = Mathf.FloorToInt(this.GetComponent<RectTransform>().rect.height / ySize);

            int xCell, yCell;

            int idx = Data.FindIndex(o => o == obj);
            // An object not in Data, such as a prefab, is mapped to the first empty slot.
            if (idx == -1)
                idx = Data.Count;

            if (UpDown)
            {
                if (Height == -1 && Width == -1)
                {
                    xCell = idx / yMax;
                    yCell = idx % yMax;
                }
                else if (Height == -1)
                {
                    xCell = 0;
                    yCell = idx;
                }
                else
                {
                    xCell = idx / Height;
                    yCell = idx % Height;
                }
            }
            else
            {
                if (Height == -1 && Width == -1)
                {
                    xCell = idx % xMax;
                    yCell = idx / xMax;
                }
                else if (Width == -1)
                {
                    xCell = idx;
                    yCell = 0;
                }
                else
                {
                    xCell = idx % Width;
                    yCell = idx / Width;
                }
            }

            return new Vector2Int(xCell, yCell);
        }

        public void Select(int index)
        {
            // An index past the end is ignored and the selection stays as it was.
            if (index >= Data.Count)
                return;

            EventSystem.current.SetSelectedGameObject(Data[index]);
        }
    }
}
