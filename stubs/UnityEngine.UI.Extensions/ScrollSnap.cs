// Stand-in for the UI Extensions ScrollSnap: a paged list whose pages are the children of `content`
// (or of its own object). ChangePage clamps to the pages there are and, when a ScrollRect sits on the
// same object, scrolls it horizontally to that page; ResetPage goes back to the first page.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnap : MonoBehaviour
    {
        public Transform content;
        int page;

        public int CurrentPage() { return page; }
        public void ResetPage() { ChangePage(0); }

        public void ChangePage(int target)
        {
            int count = (content != null ? content : transform).childCount;
            page = Math.Clamp(target, 0, Math.Max(0, count - 1));
            ScrollRect rect = GetComponent<ScrollRect>();
            if (rect != null && count > 1) rect.horizontalNormalizedPosition = page / (float)(count - 1);
        }
    }
}
