/*
 * Page-based scroll snap contract: change or read page, toggle lerping, begin screen change.
 */
namespace UnityEngine.UI.Extensions
{
    interface IScrollSnap
    {
        void ChangePage(int page);
        void SetLerp(bool value);
        int CurrentPage();
        void StartScreenChange();
    }
}
