/*
 * Keeps a stack of CanvasGroups in which only the top group is interactable. A parallel list
 * stores the selection that was current at each Push, so Pop can restore pad focus. Awake sets the
 * static Instance, and every static member except Top dereferences it directly. Lock makes Pop
 * refuse until Unlock. Push sends OnCanvasGroupFocused to the group's own object, and Pop
 * broadcasts OnCanvasGroupUnfocused through the group's hierarchy.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Syvovan.UI
{
    /// <summary>
    /// 기존에는 Disable이 주되는 기능이었지만
    /// Effect와 Interaction Lock이 강제 될 필요가 또한 있으니
    /// FocusManager로 Rename
    /// Instance화를 해줄 필요가 없으므로 UI에 들어가 있는 Component로 삼아
    /// prefab filter 내에서 찾도록 할 것
    /// 
    /// 이제는 Stack만 관리하는 Component가 됨
    /// Touch 등을 Lock 하는 기능은 Popup에서 진행함
    /// </summary>
    #nullable enable
    public class FocusStack : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake. Only Top checks it before use.
        /// </summary>
        private static FocusStack Instance = null!;

        public List<CanvasGroup> Groups = new List<CanvasGroup>();
        /// <summary>
        /// Focus runs parallel to Groups. For example, push A while s0 is selected, then push B
        /// while sA is selected: Focus is [s0, sA]. Popping B makes A the top and restores sA.
        /// </summary>
        readonly List<GameObject> Focus = new List<GameObject>();

        /// <summary>
        /// When set, Pop returns false and changes nothing. Push does not check it.
        /// </summary>
        bool Locked;

        public static CanvasGroup? Top
        {
            get
            {
                if (!Instance)
                    return null;

                return Instance.Groups.Count == 0 ? null : Instance.Groups[Instance.Groups.Count - 1];
            }
        }

        public static void Lock()
        {
            Instance.Locked = true;
        }

        public static void Unlock()
        {
            Instance.Locked = false;
        }

        public static CanvasGroup? Context
        {
            get
            {
                // Returns the group just below the top, or null while fewer than two are stacked.
                return Instance.Groups.Count <= 1 ? null : Instance.Groups[Instance.Groups.Count - 2];
            }
        }

        void Awake()
        {
            Instance = this;
        }

        public static bool Contains(CanvasGroup group) 
        {
            return Instance.Groups.Contains(group);
        }

        public static void Push(CanvasGroup group, bool activeObject = false)
        {
            // Disabling the previous top leaves the new group as the only interactable one.
            if (Instance.Groups.Count > 0)
                Instance.Groups[Instance.Groups.Count - 1].interactable = false;

            if (activeObject)
            {
                group.gameObject.SetActive(true);

                var anim = group.GetComponent<FocusEffect>();

                if (anim)
                    anim.OnEffect();
            }

            group.interactable = true;

            // Records the selection before the group is added. It may be null when nothing is
            // selected.
            Instance.Focus.Add(EventSystem.current.currentSelectedGameObject!);

            Instance.Groups.Add(group);
            // SendMessage reaches only components on the group's own GameObject, such as a
            // UIElement there, which starts its first-focus search.
            group.SendMessage("OnCanvasGroupFocused", SendMessageOptions.DontRequireReceiver);
        }

        public static bool Pop(bool inactiveObject = false)
        {
            if (Instance.Locked)
                return false;

            if (Instance.Groups.Count == 0)
            {
                return false;
            }

            Instance.Groups[Instance.Groups.Count - 1].interactable = false;
            Instance.Groups[Instance.Groups.Count - 1].BroadcastMessage("OnCanvasGroupUnfocused", SendMessageOptions.DontRequireReceiver);

            // A group with a FocusEffect is left active, and OffEffect handles hiding it. A group
            // without one is deactivated here.
            if (inactiveObject)
            {
                var anim = Instance.Groups[Instance.Groups.Count - 1].gameObject.GetComponent<FocusEffect>();

                if (anim)
                    anim.OffEffect();
                else
                    Instance.Groups[Instance.Groups.Count - 1].gameObject.SetActive(false);
            }

            Instance.Groups.RemoveAt(Instance.Groups.Count - 1);

            if (Instance.Groups.Count > 0)
            {
                Instance.Groups[Instance.Groups.Count - 1].interactable = true;

                // The restored selection is the one recorded when the just-popped group was
                // pushed, before this Pop removes that entry.
                if (InputHandler.IsPad)
                    InputHandler.Focused = Instance.Focus[Instance.Focus.Count - 1];

                Instance.Groups[Instance.Groups.Count - 1].SendMessage("OnCanvasGroupRefocused", SendMessageOptions.DontRequireReceiver);
            }

            Instance.Focus.RemoveAt(Instance.Focus.Count - 1);

            return true;
        }
    }
}
