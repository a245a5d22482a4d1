/*
 * Static properties report preview as always supported, with empty text.
 */
using UnityEngine;

public class CameraPathPreviewSupport
{
  public static bool previewSupported
  {
    get {return true;}
  }

  public static string previewSupportedText
  {
    get {return string.Empty;}
  }
}
