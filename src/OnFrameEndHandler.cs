/*
 * Copies each rendered frame to the screen and, while NatCam records, into one static
 * RenderTexture shared by all instances, which CameraController gives to the recorder. When
 * CameraZoomFlag is set, it also tracks a two-finger pinch that moves waveWidth within
 * 0..maxZoomRatio.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using NatCamU.Core;

public class OnFrameEndHandler : MonoBehaviour
{
    /// <summary>
    /// 录制中的视频响应fov参数
    /// </summary>
    public static RenderTexture g_RenderTexture = null;

    public Shader waveShader;
    [Range(0 , 0.8f)]
    public float waveWidth;

    private Material m_WaveMaterial;

    private float m_CenterX = 0.5f;
    private float m_CenterY = 0.5f;

    private Touch _oldTouch0;
    private Touch _oldTouch1;

    public bool CameraZoomFlag = false;
    public float maxZoomRatio = 0.8f;

    /// <summary>
    /// 指定录制时视频高宽
    /// </summary>
    public int ScreenWidth = 720;
    public int ScreenHeight = 1280;

    void Start()
    {
        m_WaveMaterial = new Material(waveShader);
        // Created only if none exists, at ScreenWidth x ScreenHeight with no depth buffer.
        // OnDestroy releases and nulls it, so a later instance creates a fresh texture.
        if (g_RenderTexture == null)
        {
            g_RenderTexture = RenderTexture.GetTemporary(ScreenWidth, ScreenHeight, 0, RenderTextureFormat.ARGB32);

        }
    }

    void Update()
    {
        if (!CameraZoomFlag)
        {
            return;
        }

        if (Input.touchCount <= 1)
        {
            return;
        }
        Touch touch0 = Input.GetTouch(0);
        Touch touch1 = Input.GetTouch(1);
        // The zoom center follows the midpoint between the fingers, as screen fractions, only
        // while waveWidth is 0.
        if (waveWidth == 0)
        {
            Vector2 center = (touch0.position + touch1.position) / 2f;
            m_CenterX = center.x / Screen.width;
            m_CenterY = center.y / Screen.height;
        }


        // When the second touch begins, its position only sets the baseline for the next frame.
        if (touch1.phase == TouchPhase.Began)
        {
            _oldTouch0 = touch0;
            _oldTouch1 = touch1;
            return;
        }
        float oldDistance = Vector2.Distance(_oldTouch0.position, _oldTouch1.position);
        float newDistance = Vector2.Distance(touch0.position, touch1.position);
        float offset = newDistance - oldDistance;
        // Each 1000 pixels of spread adds 1, so fingers moving 200 px further apart raise
        // waveWidth by 0.2.
        float scaleFactor = offset / 1000;

        waveWidth += scaleFactor;
        if (waveWidth > maxZoomRatio)
            waveWidth = maxZoomRatio;
        else if (waveWidth < 0)
            waveWidth = 0;
        _oldTouch0 = touch0;
        _oldTouch1 = touch1;
    }

    /// <summary>
    /// 返回录制用的RenderTexture
    /// </summary>
    public RenderTexture GetRenderTexture()
    {
        return g_RenderTexture;
    }

    void Stop()
    {
        if (g_RenderTexture != null)
        {
            RenderTexture.ReleaseTemporary(g_RenderTexture);
            g_RenderTexture = null;
        }


    }

    void OnDestroy()
    {
        Stop();
    }


    /// <summary>
    /// 录制时将画面拷贝到录制用贴图
    /// </summary>
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest);

        if (src != null)
        {
            if (NatCam.IsRecording)
            {
                Graphics.SetRenderTarget(g_RenderTexture);
                Graphics.Blit(src, g_RenderTexture);
            }
        }
    }
}
