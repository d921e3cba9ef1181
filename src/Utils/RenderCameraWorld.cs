/*
 * Renders one camera into an offscreen texture and copies the result into a readable Texture2D.
 * SetupCapture must run before each RetrieveTexture, because RetrieveTexture destroys the render
 * texture and restores the camera.
 */
using System.Collections;
using Core.Utils;
using UnityEngine;

namespace Utils
{
    public class RenderCameraWorld : MonoSingleton<RenderCameraWorld>
    {
        [SerializeField]
        private Camera m_CameraRenderer;

        private RenderTexture m_renderTexture;
        private int m_outputWidth;
        private int m_outputHeight;

        protected override void Init()
        {
            // The camera stays disabled, so it renders only when RetrieveTexture calls Render.
            m_CameraRenderer.enabled = false;
        }

        public IEnumerator SetupCapture(int width, int height)
        {
            m_renderTexture = new RenderTexture(width, height, 24);
            // The camera's current pixel height is used, read before the target texture is
            // assigned. With 1080 pixels and a height of 540, the proportion is 2 and the
            // orthographic size is halved.
            var proportion = (float)m_CameraRenderer.pixelHeight / height;
            m_outputWidth = width;
            m_outputHeight = height;
            m_CameraRenderer.targetTexture = m_renderTexture;
            m_CameraRenderer.orthographicSize = m_CameraRenderer.orthographicSize / proportion;
            yield return new WaitForEndOfFrame();
        }

        public Texture2D RetrieveTexture()
        {
            m_CameraRenderer.Render();
            // ReadPixels reads from the active render texture, so it must be set first.
            RenderTexture.active = m_renderTexture;
            var screenShot = new Texture2D(m_outputWidth, m_outputHeight, TextureFormat.ARGB32, false);
            screenShot.ReadPixels(new Rect(0, 0, m_outputWidth, m_outputHeight), 0, 0);
            screenShot.Apply();
            RenderTexture.active = null;
            Destroy(m_renderTexture);
            m_renderTexture = null;
            m_CameraRenderer.targetTexture = null;
            m_CameraRenderer.enabled = false;
            // The size is copied from the main camera, not from the value before setup.
            m_CameraRenderer.orthographicSize = Camera.main.orthographicSize;
            return screenShot;
        }
    }
}
