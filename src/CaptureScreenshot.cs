/*
 * Captures the screen into textures after each frame is rendered, either plain or with an icon
 * blended into the lower-left corner. Awake scales the icon and its padding by the ratio of screen
 * width to the canvas reference width. It caches the icon's pixels as columns, which the logo
 * capture then blends pixel by pixel. The static helpers resize a texture on the GPU through a
 * temporary render target, and the private helper resizes one on the CPU by bilinear sampling.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CaptureScreenshot : MonoBehaviour
{
    
    #region Variables

    public static CaptureScreenshot instance;

    public CanvasScaler cs;

    public Texture2D iconTexture;
    public int paddingX;
    public int paddingY;

    private Texture2D screenshotWithLogoTexture;
    private Texture2D screenshotTexture;

    private Color[][] iconPixels;

    public Texture2D ScreenshotWithLogoTexture
    {
        get { return screenshotWithLogoTexture; }
    }

    public Texture2D ScreenshotTexture
    {
        get { return screenshotTexture; }
    }

    #endregion Variables

    #region Unity

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else
        {
            Destroy(gameObject);
        }

        // Float ratio of actual to reference width. For example, 720 / 1080 gives about 0.667,
        // turning 30 px of padding into 20 and a 150 px icon into 100.
        float rate = Screen.width / cs.referenceResolution.x;
        paddingX = (int)(paddingX * rate);
        paddingY = (int)(paddingY * rate);
        int originalWidth = iconTexture.width;
        int originalHeight = iconTexture.height;
        if (rate != 1)
            iconTexture = ScaleTexture(iconTexture, (int)(originalWidth * rate), (int)(originalHeight * rate));
        // GetPixels returns rows from the bottom up, so index i + j * width is column i, row j;
        // iconPixels is stored as [x][y].
        Color[] colors = iconTexture.GetPixels();
        iconPixels = new Color[iconTexture.width][];
        for (int i = 0; i < iconTexture.width; i++)
        {
            iconPixels[i] = new Color[iconTexture.height];
            for (int j = 0; j < iconTexture.height; j++)
            {
                iconPixels[i][j] = colors[i + j * iconTexture.width];
            }
        }        
    }

    #endregion Unity

    public void TakeScreenshotWithLogo()
    {
        StartCoroutine(TakeScreenshotWithLogoCoroutine());
    }

    /// <summary>
    /// The old texture is destroyed before a new one replaces it. ReadPixels runs only after
    /// WaitForEndOfFrame, when the frame has finished rendering.
    /// </summary>
    public IEnumerator TakeScreenshotWithLogoCoroutine()
    {
        if (screenshotWithLogoTexture != null)
            Destroy(screenshotWithLogoTexture);
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        screenshotWithLogoTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        screenshotWithLogoTexture.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);

        int i, j;
        // Texture coordinates start at the bottom-left, so the icon sits paddingX from the left
        // and paddingY from the bottom. Each screen pixel is blended toward the icon by the icon's
        // alpha.
        for (i = 0; i < iconPixels.Length; i++)
        {
            for (j = 0; j < iconPixels[i].Length; j++)
            {
                screenshotWithLogoTexture.SetPixel(paddingX + i, paddingY + j,
                     Color.Lerp(screenshotWithLogoTexture.GetPixel(paddingX + i, paddingY + j), iconPixels[i][j], iconPixels[i][j].a / 1));
            }
        }

        // Apply uploads the changed pixels so the texture can be displayed.
        screenshotWithLogoTexture.Apply();
    }

    public void TakeScreenshot()
    {
        StartCoroutine(TakeScreenshotCoroutine());
    }

    public IEnumerator TakeScreenshotCoroutine()
    {
        if (screenshotTexture != null)
            Destroy(screenshotTexture);
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        screenshotTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
        screenshotTexture.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);

        screenshotTexture.Apply();
    }

    /// <summary>
    /// GPUScale leaves its render texture active, so ReadPixels copies the scaled image from it.
    /// The active target is then cleared and that texture destroyed.
    /// </summary>
    public static Texture2D ScaledTexture(Texture2D src, int width, int height, FilterMode mode = FilterMode.Trilinear)
    {
        Rect texR = new Rect(0, 0, width, height);
        GPUScale(src, width, height, mode);

        //Get scaled rectangle
        Texture2D result = new Texture2D(width, height, TextureFormat.RGBA32, true);
        result.Resize(width, height);
        result.ReadPixels(texR, 0, 0, true);
        result.Apply(true);

        //Release the temporary RenderTexture
        RenderTexture tmp = RenderTexture.active;
        RenderTexture.active = null;
        Destroy(tmp);

        return result;
    }

    /// <summary>
    /// Draws src across a unit pixel matrix onto a cleared, transparent render target of the
    /// requested size, and leaves that target active for the caller.
    /// </summary>
    static void GPUScale(Texture2D src, int width, int height, FilterMode fmode)
    {
        src.filterMode = fmode;
        src.Apply(true);

        //Create a temporary RenderTexture
        RenderTexture tmp = new RenderTexture(width, height, 32);

        //Render using Graphics.DrawTexture
        Graphics.SetRenderTarget(tmp);

        GL.LoadPixelMatrix(0, 1, 1, 0);
        GL.Clear(true, true, new Color(0, 0, 0, 0));
        Graphics.DrawTexture(new Rect(0, 0, 1, 1), src);
    }

    /// <summary>
    /// incX simplifies to 1 / targetWidth, so result pixel px samples the source at u = (px %
    /// targetWidth) / targetWidth on its row. For example, with targetWidth 100, px 250 gives u 0.5
    /// on row 2.
    /// </summary>
    private Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
        Color[] rpixels = result.GetPixels(0);
        float incX = (1.0f / (float)source.width) * ((float)source.width / targetWidth);
        float incY = (1.0f / (float)source.height) * ((float)source.height / targetHeight);

        for (int px = 0; px < rpixels.Length; px++)
        {
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth),
              incY * Mathf.Floor((float)(px / targetWidth)));
        }

        result.SetPixels(rpixels, 0);
        result.Apply();
        return result;
    }
}
