/*
 * Shows a text label as a tooltip next to the mouse pointer, optionally over a background image.
 * SetText fills in the text and sizes the label to its preferred size. It then converts the mouse
 * position into the parent canvas's local space and clamps the label's top-left corner inside the
 * canvas. The background uses the same top-left corner, pushed outward by half the padding.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Canvas 下的文字悬停弹出小背景（Screen Space – Overlay 专用），随鼠标刷新位置。
/// </summary>
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(TMP_Text))]
public class HyperLink : MonoBehaviour
{
    [Header("定位设置")]
    public Vector2 offset = new Vector2(5, -5);
    [Header("背景设置")]   // 如果需要背景，给这个物体挂上 Image
    public Image backgroundImage;
    public Vector2 backgroundPadding = new Vector2(10, 6); // 长宽增量

    private RectTransform _rect, _bgRect;
    private TMP_Text _text;
    private Canvas _canvas;
    private RectTransform _canvasRect;

    void Awake()
    {
        _rect = GetComponent<RectTransform>();
        _text  = GetComponent<TMP_Text>();
        // With the pivot at the top-left, anchoredPosition places the label's top-left corner,
        // which the clamp below relies on.
        _rect.pivot = new Vector2(0, 1); // 左上角为起点
        // 创建/更新子级背景
        if (backgroundImage != null)
        {
            _bgRect = backgroundImage.rectTransform;
            // The background copies the label's anchors and pivot, so the same anchoredPosition
            // puts both at the same point.
            _bgRect.anchorMin = _rect.anchorMin;
            _bgRect.anchorMax = _rect.anchorMax;
            _bgRect.pivot     = _rect.pivot;
        }
        _canvas = GetComponentInParent<Canvas>();
        _canvasRect = _canvas.GetComponent<RectTransform>();
    }

    /// <summary>
    /// 更新文字并刷新位置／大小
    /// </summary>
    public void SetText(string str)
    {
        SetText(str, _text.color, backgroundImage != null ? backgroundImage.color : Color.white);
    }

    /// <summary>
    /// 更新文字、颜色并刷新位置／大小
    /// </summary>
    public void SetText(string str, Color textColor, Color backgroundColor)
    {
        if (backgroundImage != null)
            backgroundImage.gameObject.SetActive(true);
        gameObject.SetActive(true);
        // The background is moved to the end of its sibling list first and the label after it, so
        // the label draws over the background.
        if (backgroundImage != null)
            backgroundImage.gameObject.transform.SetAsLastSibling();
        gameObject.transform.SetAsLastSibling();

        // Covers the case where Awake has not run yet and the cached references are still empty.
        if(_rect == null){
            Awake();
        }
        // ---------- 更新 TMP ----------
        _text.text = str;
        _text.color = textColor;
        // Font size comes from the orthographic camera's pixels per world unit: pixelHeight 1080
        // and orthographicSize 5 give 1080 / 5 / 2 * 0.3 = 32.4.
        _text.fontSize = Camera.main.pixelHeight / Camera.main.orthographicSize / 2 *0.3f;
        _text.ForceMeshUpdate();
        Vector2 textSize = _text.GetPreferredValues();
        _rect.sizeDelta = textSize;

        // ---------- 计算屏幕位置 ----------
        // 1. 鼠标屏幕坐标
        Vector2 mousePos = Input.mousePosition;

        // 2. 如需让鼠标一变动就刷新，可在 Update / OnMouseEnter 里调用 SetText。
        //   Overlay 必须传 null；若模式非 Overlay 则是 worldCamera
        Camera cam = (_canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                     ? null : _canvas.worldCamera;

        // 3. 屏幕 → Canvas 局部坐标
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            _canvasRect, mousePos, cam, out Vector2 localPos);

        // Lifts the label 1.2 times its own height above the pointer, then applies offset.
        Vector2 topLeft = localPos + offset + new Vector2(0, textSize.y* 1.2f);
        topLeft = ClampTopLeftInsideCanvas(topLeft, textSize);
        _rect.anchoredPosition = topLeft;

        // ---------- 更新背景 ----------
        if (backgroundImage != null && _bgRect != null)
        {
            backgroundImage.color = backgroundColor;
            // With padding (10, 6), the background is 10 wider and 6 taller than the text, and
            // below it shifts 5 left and 3 up to leave equal margins on every side.
            _bgRect.sizeDelta = new Vector2(
                textSize.x + backgroundPadding.x,
                textSize.y + backgroundPadding.y);

            // anchoredPosition 仍然设为同一左上角位置；
            // 因为 pivot 与本体对齐，只需额外向左上补出背景的一半内边距即可
            _bgRect.anchoredPosition = new Vector2(
                topLeft.x - backgroundPadding.x / 2f,
                topLeft.y + backgroundPadding.y / 2f);
        }
    }

    /// <summary>
    /// The rect extends right and down from topLeft. So x may reach at most the right edge minus
    /// the width, and y may go no lower than the bottom edge plus the height.
    /// </summary>
    Vector2 ClampTopLeftInsideCanvas(Vector2 topLeft, Vector2 size)
    {
        Rect r = _canvasRect.rect;      // 画布局部空间里的 Rect
        float x = Mathf.Clamp(topLeft.x,
                              r.xMin,
                              r.xMax - size.x);   // 右边界
        float y = Mathf.Clamp(topLeft.y,
                              r.yMin + size.y,    // 下边界
                              r.yMax);            // 上边界
        return new Vector2(x, y);
    }
}
