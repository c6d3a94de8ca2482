using UnityEngine;

public class Mirror : MonoBehaviour {
    private Camera camera;
    public bool stop;
    public bool stoprender;

    void Start () { 
        camera = GetComponent<Camera>();
    }
     
    /// <summary>
    /// Negating the projection's x scale mirrors the image and reverses triangle winding, so
    /// culling is inverted while this camera renders, until stop restores the projection and
    /// sets stoprender.
    /// </summary>
    void OnPreCull() { 
        if (stop) {
            camera.ResetWorldToCameraMatrix();
            camera.ResetProjectionMatrix();
            camera.projectionMatrix = camera.projectionMatrix * Matrix4x4.Scale(new Vector3(1, 1, 1));
            stoprender = true;
        } else {
            camera.ResetWorldToCameraMatrix();
            camera.ResetProjectionMatrix();
            camera.projectionMatrix = camera.projectionMatrix * Matrix4x4.Scale(new Vector3(-1, 1, 1));
        }
    }

    void OnPreRender() {
        if (!stoprender) {
            GL.invertCulling = true;
        } else {
            GL.invertCulling = false; 
        }
    }
  
    void OnPostRender() {
        if (!stoprender) {
            GL.invertCulling = false;
        } else {
            GL.invertCulling = false; 
        }
    }
     
}
