/*
 * Scrolls a ScrollRect along one configured axis just far enough to bring a chosen child into
 * view. AutoPopulateItems must run first: it stores the ScrollRect that Focus and
 * NormalizedPosition act on and builds the item list that Focus(int) indexes. Focus works out
 * which slice of the content the viewport shows and writes a new normalized position only when the
 * item sticks out of it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game {
  public class ScrollRectElementFocusHandler : MonoBehaviour {
    public enum ScrollDirection { Vertical, Horizontal }

    [SerializeField] private ScrollDirection scrollDirection;

    private ScrollRect targetScrollRect;
    protected List<RectTransform> items = new List<RectTransform>();

    public bool HasTargetScrollRect {
      get { return targetScrollRect != null; }
    }

    /// <summary>
    /// Reads and writes only the position on the configured axis; with no target the getter gives 0
    /// and the setter logs an error instead of writing.
    /// </summary>
    private float NormalizedPosition {
      get {
        if (targetScrollRect != null) {
          if (scrollDirection == ScrollDirection.Horizontal)
            return targetScrollRect.horizontalNormalizedPosition;
          else
            return targetScrollRect.verticalNormalizedPosition;
        }

        return 0f;
      }
      set {
        if (targetScrollRect != null) {
          if (scrollDirection == ScrollDirection.Horizontal)
            targetScrollRect.horizontalNormalizedPosition = value;
          else
            targetScrollRect.verticalNormalizedPosition = value;
        } else {
          Debug.LogError("Target is null, can't set normalized position!");
        }
      }
    }

    /// <summary>
    /// Keeps only children whose own active flag is set, in child order, so an index passed to
    /// Focus(int) counts active children only.
    /// </summary>
    protected void AutoPopulateItems(ScrollRect scrollRect) {
      targetScrollRect = scrollRect;
      items.Clear();

      int count = targetScrollRect.content.childCount;

      for (int i = 0; i < count; i++) {
        var childTransform = targetScrollRect.content.GetChild(i);

        if (childTransform.gameObject.activeSelf) {
          var rect = targetScrollRect.content.GetChild(i).GetComponent<RectTransform>();
          items.Add(rect);
        }
      }
    }

    protected void Focus(int index) {
      // An index at or past the item count is ignored.
      if (index < items.Count) {
        Focus(items[index]);
      }
    }

    protected void Focus(RectTransform rectTransform) {
      if (targetScrollRect == null)
        return;

      float contentSize = scrollDirection == ScrollDirection.Vertical
        ? targetScrollRect.content.rect.height
        : targetScrollRect.content.rect.width;

      float viewportSize = scrollDirection == ScrollDirection.Vertical
        ? targetScrollRect.viewport.rect.height
        : targetScrollRect.viewport.rect.width;

      float itemPosition = scrollDirection == ScrollDirection.Vertical
        ? rectTransform.localPosition.y
        : rectTransform.localPosition.x;

      float itemSize = scrollDirection == ScrollDirection.Vertical
        ? rectTransform.rect.height
        : rectTransform.rect.width;

      float itemTopBoundary = itemPosition + (itemSize / 2.0f);
      float itemBottomBoundary = itemPosition - (itemSize / 2.0f);

      // With content 1000 and viewport 400, a normalized position of 0 gives -1000 and 1 gives
      // -400; the window then spans 400 above that.
      float contentVisiblePosition = ((contentSize - viewportSize) * NormalizedPosition) - contentSize;
      float contentBottomBoundary = contentVisiblePosition + viewportSize;

      float newPosition;

      // An item past either edge is brought in with a margin of 30% of its size: an item at -900
      // of height 100, with the window at -400..0, gives -980, which maps to 20/600, about 0.033.
      if (itemTopBoundary > contentBottomBoundary) { //item is up
        newPosition = itemTopBoundary - viewportSize + (itemSize * 0.3f);
      } else if (itemBottomBoundary < contentVisiblePosition) { //item is down
        newPosition = itemBottomBoundary - (itemSize * 0.3f);
      } else {
        //item is fully visible
        return;
      }

      // Inverse of the mapping above. With a content of 1000 and a viewport of 400, newPosition
      // -400 maps back to (600) / 600 = 1.
      float newNormalizedPosition = (newPosition + contentSize) / (contentSize - viewportSize);

      NormalizedPosition = Mathf.Clamp01(newNormalizedPosition);
    }
  }
}
