// Stand-in for Unity UI's ScrollRect: the scroll position of `content` inside the view (the ScrollRect's
// own RectTransform) as 0..1 per axis (vertical: 1 = top, 0 = bottom), worked out from the content's local
// position, pivot and size; setting the horizontal one moves the content. Each frame it updates the
// vertical scrollbar's value, as Unity does. No drag or inertia.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public Scrollbar verticalScrollbar;

        public float horizontalNormalizedPosition { get { return Get(0); } set { Set(0, value); } }

        RectTransform View { get { return transform as RectTransform; } }
        static float Of(Vector2 v, int axis) { return axis == 0 ? v.x : v.y; }
        static float Size(RectTransform r, int axis) { return r == null ? 0f : (axis == 0 ? r.rect.width : r.rect.height); }
        // Lower edge of the content along an axis, in the view's space (content sits directly in the view).
        float ContentMin(int axis)
        {
            Vector3 p = content.localPosition;
            return (axis == 0 ? p.x : p.y) - Of(content.pivot, axis) * Size(content, axis);
        }
        float ViewMin(int axis) { return View == null ? 0f : -Of(View.pivot, axis) * Size(View, axis); }

        float Get(int axis)
        {
            if (content == null) return 0f;
            float room = Size(content, axis) - Size(View, axis);
            float offset = ViewMin(axis) - ContentMin(axis);
            if (room <= 0f) return offset > 0f ? 1f : 0f;
            return offset / room;
        }

        void Set(int axis, float value)
        {
            if (content == null) return;
            float room = Math.Max(0f, Size(content, axis) - Size(View, axis));
            float move = ViewMin(axis) - value * room - ContentMin(axis);
            Vector3 p = content.localPosition;
            if (axis == 0) p.x += move; else p.y += move;
            content.localPosition = p;
        }

        void LateUpdate()
        {
            if (content == null) return;
            if (verticalScrollbar != null) verticalScrollbar.value = Get(1);
        }
    }
}
