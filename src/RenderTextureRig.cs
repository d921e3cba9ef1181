/*
 * Captures images from a dedicated camera into textures. Init must run first: it spawns a copy of
 * the given object as a child of the camera, 1000 units along its local z, and points the camera
 * at a new render texture of the given size with a 24-bit depth buffer. Render draws the camera
 * into that texture and copies the pixels into a new RGB24 Texture2D without mipmaps, then
 * restores the render texture that was active before.
 */
using Core.Utils;
using UnityEngine;

public class RenderTextureRig : BaseBehaviour
{
    #region Inspector Variables

    [SerializeField]
    private Camera m_camera;

    #endregion

    #region Private Variables

    private int m_resWidth;
    private int m_resHeight;

    private RenderTexture m_currentRT;
    private RenderTexture m_renderTexture;

    #endregion

    #region Public Methods

    public void Init(GameObject gOb,int resWidth, int resHeight)
    {
        m_resWidth = resWidth;
        m_resHeight = resHeight;
        var go = Instantiate(gOb, m_camera.transform);
        
        // With the copy parented to the camera, local z 1000 keeps it straight ahead; it only
        // shows up if that distance lies inside the camera's clip planes.
        go.transform.localPosition= new Vector3(0,0,1000f);

        // Create RT
        m_renderTexture = new RenderTexture(m_resWidth, m_resHeight, 24);
        m_camera.targetTexture = m_renderTexture;
    }

    public Texture2D Render()
    {
        // Create capture texture
        m_currentRT = RenderTexture.active;
        // ReadPixels reads from the active render texture, so this must be set before reading.
        RenderTexture.active = m_renderTexture;
        Texture2D imageTexture = new Texture2D(m_resWidth, m_resHeight, TextureFormat.RGB24, false);

        m_camera.Render();
        
        // Read from the render texture into the read/write texture
        imageTexture.ReadPixels(new Rect(0, 0, m_resWidth, m_resHeight), 0, 0);
        // Apply uploads the pixels read into CPU memory to the GPU copy of the texture, so it can
        // be drawn.
        imageTexture.Apply();

        // Restore active render texture for the game camera
        RenderTexture.active = m_currentRT;
        // Each call allocates a fresh Texture2D, so the caller owns it.
        return imageTexture;
    }

    #endregion
}
