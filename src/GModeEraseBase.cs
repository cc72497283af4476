/*
 * Scratch-card step on a SpriteRenderer or SpriteMask. Start copies the sprite's texture into a
 * writable ARGB32 texture and counts its non-transparent pixels. EraseAtWorldPoint stamps a round
 * brush into the copy, setting alpha to 0 when the picture starts shown or back to the source
 * alpha when it starts hidden. Each changed pixel adds to nowCount, and CheckFinish compares its
 * share with m_FinishRate and raises OnEraserEndEvent. Subclasses set DefaultShow in Awake, which
 * runs before Start reads it.
 */
using System;
using UnityEngine;
public class GModeEraseBase : GModeBase
{
    [Header("Brush Size")]
    public int m_BrushSize = 50;
    [Header("Rate")]
    public int m_FinishRate = 90;
    protected bool DefaultShow = true;

    public Action OnEraserEndEvent;

    protected SpriteRenderer targetImage;
    protected SpriteMask targetMask;
    protected Texture2D showTexture;
    protected int texWidth;
    protected int texHeight;
    protected float maxCount;
    protected float nowCount;
    protected bool isStartEraser;
    protected bool isEndEraser;
    protected Color[] pixels;
    protected Color[] sourcePixels;
    protected float nowRate;

    protected override void Start()
    {
        base.Start();
        targetImage = gameObject.GetComponent<SpriteRenderer>();

        if (targetImage == null)
            targetMask = gameObject.GetComponent<SpriteMask>();

        // Uses the renderer's sprite when there is one, otherwise the mask's; strokes change only
        // the copy, never the sprite's own texture.
        Texture2D sourceTexture = (targetImage != null) ? targetImage.sprite.texture : targetMask.sprite.texture;
        showTexture = new Texture2D(sourceTexture.width, sourceTexture.height, TextureFormat.ARGB32, false);


        texWidth = showTexture.width;
        texHeight = showTexture.height;

        showTexture.SetPixels(sourceTexture.GetPixels());
        sourcePixels = sourceTexture.GetPixels();
        showTexture.Apply();
        // maxCount ends as the number of pixels whose alpha is not exactly 0; fully transparent
        // pixels can never change, so they are left out of the target.
        maxCount = showTexture.GetPixels().Length;
        nowCount = 0;
        for (int x = 0; x < texWidth; x++)
        {
            for (int y = 0; y < texHeight; y++)
            {
                if (showTexture.GetPixel(x, y).a == 0)
                {
                    maxCount--;
                }
            }
        }
        // A hidden start clears every alpha and hands the copy to the renderer at once; a shown
        // start only caches the pixels, and the renderer keeps its own sprite until the first
        // erase calls SetData.
        if (!DefaultShow)
        {
            SetTextureAlpha(showTexture, 0);
            SetData();
        }
        else
        {
            SetTextureAlpha(showTexture);
        }
        isEndEraser = false;
        isStartEraser = false;
    }


    [ContextMenu("Debug Pixel")]
    void DebugPixel()
    {
        targetMask = gameObject.GetComponent<SpriteMask>();
        MaterialPropertyBlock block = new MaterialPropertyBlock();
        targetMask.GetPropertyBlock(block);
        Debug.Log(targetMask.sharedMaterial.shader.name);
    }

    public override void Finish(string key = "")
    {
        base.Finish(key);
        Haptics.Vibrate(2);
    }

    // The writable copy is made at runtime, so it goes with this object.
    private void OnDestroy()
    {
        Destroy(showTexture);
    }
    MaterialPropertyBlock block = null;
    void SetData()
    {
        // The block is made once, seeded with the renderer's current properties, so later calls
        // only replace _MainTex.
        if (block == null)
        {
            block = new MaterialPropertyBlock();

            if (targetImage != null)
                targetImage.GetPropertyBlock(block);
            else if (targetMask != null)
                targetMask.GetPropertyBlock(block);
        }
        block.SetTexture("_MainTex", showTexture);

        if (targetImage != null)
            targetImage.SetPropertyBlock(block);
        else if (targetMask != null)
            targetMask.SetPropertyBlock(block);
    }
    /// <summary>
    /// Always refreshes the pixels cache from the texture; with no alpha given it changes nothing
    /// else.
    /// </summary>
    void SetTextureAlpha(Texture2D texture, float? alpha = null)
    {
        pixels = texture.GetPixels();
        if (alpha != null)
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i].a = alpha.Value;
            }
            texture.SetPixels(pixels);
            texture.Apply();
        }
    }

    public void EraseAtScreenPoint(Vector3 screenPos)
    {
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(screenPos);
        EraseAtWorldPoint(worldPos);
    }
    public void EraseAtWorldPoint(Vector3 worldPos)
    {
        if (isEndEraser)
        {
            return;
        }

        bool erased = false;
        // Converts to pixel units by treating the sprite as 100 pixels per unit with its pivot at
        // the centre. Example: on a 512-wide texture a local x of 1.2 becomes 120, then column
        // 376.
        Vector3 localPos = transform.InverseTransformPoint(worldPos) * 100;
        // A point whose centre falls outside the texture is ignored entirely, even if the brush
        // would overlap the edge.
        if (localPos.x > -texWidth / 2 && localPos.x < texWidth / 2 &&
            localPos.y > -texHeight / 2 && localPos.y < texHeight / 2)
        {
            // Scans the square around the point and skips cells farther than m_BrushSize from it,
            // leaving a disc.
            for (int i = (int)(localPos.x) - m_BrushSize; i < (int)(localPos.x) + m_BrushSize; i++)
            {
                for (int j = (int)(localPos.y) - m_BrushSize; j < (int)(localPos.y) + m_BrushSize; j++)
                {
                    if ((i - localPos.x) * (i - localPos.x) + (j - localPos.y) * (j - localPos.y) > m_BrushSize * m_BrushSize)
                        continue;
                    // Each pair of tests reduces to -size/2 <= offset < size/2, which keeps imgX
                    // and imgY inside the texture.
                    if (i >= 0 || i >= -texWidth / 2)
                        if (i <= 0 || i < texWidth / 2)
                            if (j >= 0 || j >= -texHeight / 2)
                                if (j <= 0 || j < texHeight / 2)
                                {
                                    int imgX = i + texWidth / 2;
                                    int imgY = j + texHeight / 2;
                                    // Only pixels not yet erased (revealed, when the picture starts
                                    // hidden) are counted, so rubbing the same spot twice does not
                                    // raise the rate.
                                    float alpha = DefaultShow ? 0 : sourcePixels[imgY * texWidth + imgX].a;
                                    if (pixels[imgY * texWidth + imgX].a != alpha)
                                    {
                                        pixels[imgY * texWidth + imgX].a = alpha;
                                        nowCount++;
                                        showTexture.SetPixel(imgX, imgY, pixels[imgY * texWidth + imgX]);
                                        erased = true;
                                    }
                                }
                }
            }

            // Upload and hand-over happen only when a pixel changed, since Apply sends the whole
            // texture.
            if (erased)
            {
                CheckFinish();
                showTexture.Apply();
                SetData();
            }
        }
    }

    public void CheckFinish()
    {
        if (isEndEraser)
        {
            return;
        }
        // Example: 36000 changed pixels out of 40000 counted gives 90, which meets the default
        // m_FinishRate of 90.
        nowRate = (nowCount / maxCount * 100);
        nowRate = (float)Math.Round(nowRate, 2);

        if (nowRate >= m_FinishRate)
        {
            // Setting isEndEraser first makes every later erase and check return at once; on a
            // shown start the object is also hidden.
            isEndEraser = true;
            if (DefaultShow)
                gameObject.SetActive(false);
            if (OnEraserEndEvent != null)
            {
                OnEraserEndEvent();
            }
        }
    }
}
