/*
 * Renders the camera once into a temporary render texture sized by the base width and height
 * constants, reads its pixels into a new texture, restores the camera's target and the active
 * render target, frees the temporary texture and returns the new one.
 */
using UnityEngine;

public class CameraScreenShot
{
	static Texture2D screenShot;
	static RenderTexture rt;
	static RenderTexture prev;

	public static Texture2D Capture( Camera cam )
	{
		screenShot = new Texture2D( (int)dornetroUnityPlugin3.BASE_WIDTH, (int)dornetroUnityPlugin3.BASE_HEIGHT, TextureFormat.ARGB32, false );
		rt = new RenderTexture( screenShot.width, screenShot.height, 24 );
		prev = cam.targetTexture;
		cam.targetTexture = rt;
		cam.Render();
		cam.targetTexture = prev;
		RenderTexture prevActive = RenderTexture.active;
		RenderTexture.active = rt;
		screenShot.ReadPixels( new Rect( 0, 0, screenShot.width, screenShot.height ), 0, 0 );
		RenderTexture.active = prevActive;
		rt.Release();
		Object.Destroy( rt );
		screenShot.Apply();

		return screenShot;
	}
}
