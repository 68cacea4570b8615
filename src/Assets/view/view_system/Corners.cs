/*
 * Makes rounded-corner textures by clearing pixels outside a quarter-circle in each corner.
 * ApplyCorners, also reachable from the inspector context menu, paints a texture the size of the
 * RectTransform in color and assigns it as the Image sprite; CornersTexture applies the same mask
 * to a copy of an existing texture, and CalculateTexture keeps only the pixels inside one circle.
 * Each walks pixels row by row from the bottom-left with index i = y·w + x, matching the order
 * GetPixels returns.
 */
using UnityEngine;

public class Corners : MonoBehaviour
{
    public Color color = Color.white;

    /// <summary>
    /// Corner radii in pixels; 0 leaves that corner square, since no pixel lies left of 0, right of
    /// w, or below 0.
    /// </summary>
    public float top_left;
    public float top_right;
    public float bot_right;
    public float bot_left;

    private void Start()
    {
    }

    private void Update()
    {
    }

    [ContextMenu("Apply Corners")]
    public void ApplyCorners()
    {
        RectTransform rect = GetComponent<RectTransform>();
        // Sizes are truncated to whole pixels.
        int w = (int)rect.rect.width;
        int h = (int)rect.rect.height;

        Texture2D texture = new Texture2D(w, h);
        // Where corner regions overlap, the first matching branch wins: top-left, then top-right,
        // bottom-left, bottom-right.
        for (int i = 0; i < h * w; i++)
        {
            int y = Mathf.FloorToInt(i / w);
            int x = Mathf.FloorToInt(i - y * w);

            // The top-left circle is centered at (top_left, h − top_left). With h = 100 and radius
            // 10, pixel (5, 95) gives 25 + 25 = 50 ≤ 100 and keeps its color; pixel (0, 99) gives
            // 100 + 81 = 181 and is cleared.
            if (x < top_left && y > h - top_left)
            {
                if (top_left * top_left >= (top_left - x) * (top_left - x) + (h - top_left - y) * (h - top_left - y))
                {
                    texture.SetPixel(x, y, color);
                }
                else
                {
                    texture.SetPixel(x, y, Color.clear);
                }
            }
            else if (x > w - top_right && y > h - top_right)
            {
                if (top_right * top_right >= (w - top_right - x) * (w - top_right - x) + (h - top_right - y) * (h - top_right - y))
                {
                    texture.SetPixel(x, y, color);
                }
                else
                {
                    texture.SetPixel(x, y, Color.clear);
                }
            }
            else if (x < bot_left && y < bot_left)
            {
                if (bot_left * bot_left >= (bot_left - x) * (bot_left - x) + (bot_left - y) * (bot_left - y))
                {
                    texture.SetPixel(x, y, color);
                }
                else
                {
                    texture.SetPixel(x, y, Color.clear);
                }
            }
            else if (x > w - bot_right && y < bot_right)
            {
                if (bot_right * bot_right >= (w - bot_right - x) * (w - bot_right - x) + (bot_right - y) * (bot_right - y))
                {
                    texture.SetPixel(x, y, color);
                }
                else
                {
                    texture.SetPixel(x, y, Color.clear);
                }
            }
            else
            {
                texture.SetPixel(x, y, color);
            }
        }
        texture.Apply();
        GetComponent<UnityEngine.UI.Image>().sprite = Sprite.Create(texture, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Keeps source pixels within r of (cx, cy) and clears the rest. The source is indexed as y·w +
    /// x, so it must be w pixels wide and hold at least w·h pixels; height comes before width in
    /// the arguments. Example: w = h = 64, r = 32, center (32, 32) gives a disk touching all four
    /// sides.
    /// </summary>
    public static Texture2D CalculateTexture(int h, int w, float r, float cx, float cy, Texture2D sourceTex)
    {
        Color[] rectangle = sourceTex.GetPixels(0, 0, sourceTex.width, sourceTex.height);
        Texture2D texture = new Texture2D(w, h);

        for (int i = 0; i < h * w; i++)
        {
            int y = Mathf.FloorToInt(i / w);
            int x = Mathf.FloorToInt(i - y * w);

            if (r * r >= (x - cx) * (x - cx) + (y - cy) * (y - cy))
            {
                texture.SetPixel(x, y, rectangle[i]);
            }
            else
            {
                texture.SetPixel(x, y, Color.clear);
            }
        }
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// Same mask as ApplyCorners, but kept pixels come from the source and the output has the
    /// source's size.
    /// </summary>
    public static Texture2D CornersTexture(float top_left, float top_right, float bot_right, float bot_left, Texture2D sourceTex)
    {
        int w = sourceTex.width;
        int h = sourceTex.height;

        Color[] rectangle = sourceTex.GetPixels(0, 0, w, h);
        Texture2D texture = new Texture2D(w, h);
        for (int i = 0; i < h * w; i++)
        {
            int y = Mathf.FloorToInt(i / w);
            int x = Mathf.FloorToInt(i - y * w);

            if (x < top_left && y > h - top_left)
            {
                if (top_left * top_left >= (top_left - x) * (top_left - x) + (h - top_left - y) * (h - top_left - y))
                {
                    texture.SetPixel(x, y, rectangle[i]);
                }
                else
                {
                    texture.SetPixel(x, y, Color.clear);
                }
            }
            else if (x > w - top_right && y > h - top_right)
            {
                if (top_right * top_right >= (w - top_right - x) * (w - top_right - x) + (h - top_right - y) * (h - top_right - y))
                {
                    texture.SetPixel(x, y, rectangle[i]);
                }
                else
                {
                    texture.SetPixel(x, y, Color.clear);
                }
            }
            else if (x < bot_left && y < bot_left)
            {
                if (bot_left * bot_left >= (bot_left - x) * (bot_left - x) + (bot_left - y) * (bot_left - y))
                {
                    texture.SetPixel(x, y, rectangle[i]);
                }
                else
                {
                    texture.SetPixel(x, y, Color.clear);
                }
            }
            else if (x > w - bot_right && y < bot_right)
            {
                if (bot_right * bot_right >= (w - bot_right - x) * (w - bot_right - x) + (bot_right - y) * (bot_right - y))
                {
                    texture.SetPixel(x, y, rectangle[i]);
                }
                else
                {
                    texture.SetPixel(x, y, Color.clear);
                }
            }
            else
            {
                texture.SetPixel(x, y, rectangle[i]);
            }
        }
        texture.Apply();
        return texture;
    }
}
