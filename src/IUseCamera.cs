/*
 * Contract for components holding a render camera, set directly or through SetCamera.
 */
using UnityEngine;

public interface IUseCamera
{
    void SetCamera();

    void SetCamera( Camera c );

    Camera RenderCamera { get; set; }
}
