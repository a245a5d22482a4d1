/*
 * After this camera renders, draws a screen-sized quad that writes alpha 1 to every pixel and
 * leaves the colour channels untouched.
 */
using UnityEngine;

public class CameraDeAlpha : MonoBehaviour
{
  private Material mat = null;

  private void OnPostRender()
  {
    if (!mat)
    {
      // The material is built only once, on the first render, and hidden from the scene so it is
      // never saved.
      mat = new Material("Shader \"Hidden/Alpha\" {SubShader {    Pass {        ZTest Always Cull Off ZWrite Off        ColorMask A        Color (1,1,1,1)    }}}");
      mat.shader.hideFlags = HideFlags.HideAndDontSave;
      mat.hideFlags = HideFlags.HideAndDontSave;
    }

    GL.PushMatrix ();
    // The orthographic matrix maps 0 to 1 onto the viewport, so the quad below covers it fully.
    GL.LoadOrtho ();
 
    for (var i = 0; i < mat.passCount; i++) 
    {
      mat.SetPass (i);
      GL.Begin (GL.QUADS);
      GL.Vertex3 (0, 0, 0.1f);
      GL.Vertex3 (1, 0, 0.1f);
      GL.Vertex3 (1, 1, 0.1f);
      GL.Vertex3 (0, 1, 0.1f);
      GL.End ();
    }
 
    GL.PopMatrix ();
  }
}
