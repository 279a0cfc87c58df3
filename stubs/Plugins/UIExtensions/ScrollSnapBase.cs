// Stand-in for the Unity UI Extensions plug-in: ScrollSnapBase, a paged scroll whose pages are its content's children.
using System;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

// src calls the internal InitialiseChildObjectsFromScene and UpdateVisible (UI Extensions is compiled into the game there).
[assembly: InternalsVisibleTo("Game")]

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// The content is the child named "Content" (a ScrollRect's content in Unity), or the snap's own
    /// object when it has no such child; the pages are the content's children, in order. Changing
    /// page is immediate (there is no scrolling to animate) and raises OnSelectionPageChangedEvent.
    /// </summary>
    public class ScrollSnapBase : MonoBehaviour
    {
        [Serializable]
        public class SelectionPageChangedEvent : UnityEvent<int>
        {
        }

        public int CurrentPage { get; internal set; }

        public SelectionPageChangedEvent OnSelectionPageChangedEvent { get; set; } = new SelectionPageChangedEvent();

        private int pageCount;

        private Transform Content
        {
            get
            {
                Transform content = transform.Find("Content");
                return content ? content : transform;
            }
        }

        /// <summary>
        /// Puts GO last among the pages.
        /// </summary>
        public void AddChild(GameObject GO)
        {
            GO.transform.SetParent(Content, false);
            InitialiseChildObjectsFromScene();
        }

        /// <summary>
        /// Goes to page (when it exists) and raises OnSelectionPageChangedEvent with it, also when it
        /// is the page already shown.
        /// </summary>
        public void ChangePage(int page)
        {
            InitialiseChildObjectsFromScene();
            if (page < 0 || page >= pageCount)
            {
                return;
            }
            CurrentPage = page;
            OnSelectionPageChangedEvent.Invoke(page);
        }

        public void NextScreen()
        {
            ChangePage(CurrentPage + 1);
        }

        public void PreviousScreen()
        {
            ChangePage(CurrentPage - 1);
        }

        public void UpdateLayout()
        {
            InitialiseChildObjectsFromScene();
        }

        /// <summary>
        /// Counts the content's children as the pages; the current page stays within them.
        /// </summary>
        internal void InitialiseChildObjectsFromScene()
        {
            pageCount = 0;
            foreach (Transform child in Content)
            {
                pageCount++;
            }
            CurrentPage = Math.Max(0, Math.Min(CurrentPage, pageCount - 1));
        }

        /// <summary>
        /// Every page stays active: there is no viewport to hide the far ones from.
        /// </summary>
        internal void UpdateVisible()
        {
        }
    }
}
