// Stand-in for the UI Extensions ScrollSnap: a paged list on a ScrollRect whose pages are the children
// of the ScrollRect's content (of its own object when there is none). ChangePage clamps to the pages
// there are and scrolls the ScrollRect horizontally to that page at once; ResetPage goes back to page 0.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnap : MonoBehaviour
    {
        int page;

        public int CurrentPage() { return page; }
        public void ResetPage() { ChangePage(0); }

        public void ChangePage(int target)
        {
            ScrollRect rect = GetComponent<ScrollRect>();
            Transform pages = rect != null && rect.content != null ? rect.content : transform;
            int count = pages.childCount;
            page = Math.Clamp(target, 0, Math.Max(0, count - 1));
            if (rect != null && count > 1) rect.horizontalNormalizedPosition = page / (float)(count - 1);
        }
    }
}
