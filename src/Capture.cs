/*
 * Captures the screen or camera renders into textures or files, and sorts camera lists by depth.
 * The coroutine overloads wait for the end of the frame and yield the finished Texture2D as their
 * last value, so a caller reads Current after the final step. The camera-list overload renders at
 * once through a temporary RenderTexture. SaveCapture encodes a texture as JPG at a path from
 * GameFileUtil.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public static class Capture
{
	/// <summary>
	/// 截图
	/// </summary>
	public static void Execute( string savePath )
	{
		Application.CaptureScreenshot( savePath );
	}

	public static IEnumerator Execute( Rect texRect )
	{
		// ReadPixels copies from the active render target, so waiting until the frame is fully
		// drawn keeps it from reading a partial image.
		yield return new WaitForEndOfFrame();
		Texture2D mTexture = new Texture2D( (int)texRect.width , (int)texRect.height , TextureFormat.RGB24 , false );
		// Copies texRect from the current render target into the texture's lower-left corner.
		mTexture.ReadPixels( texRect , 0 , 0 );
		mTexture.Apply();
		yield return mTexture;
	}

	public static IEnumerator Execute( Camera cam , Rect texRect )
	{
		yield return new WaitForEndOfFrame();
		RenderTexture renderTex = new RenderTexture( ( int )texRect.width , ( int )texRect.height, 24, RenderTextureFormat.ARGB32 );
		// ReadPixels reads from RenderTexture.active, so the camera's target must also be the
		// active one.
		RenderTexture.active = renderTex;
		cam.targetTexture = renderTex;
		cam.Render();
		
		Texture2D tex = new Texture2D( ( int )texRect.width , ( int )texRect.height , TextureFormat.RGB24 , false );
		tex.ReadPixels(texRect, 0, 0);
		tex.Apply();
		cam.targetTexture = null;
		RenderTexture.active = null;
		UnityEngine.Object.Destroy( renderTex );
		yield return tex;
	}

	/// <summary>
	/// 截图，并返回Texture
	/// </summary>
	public static Texture2D Execute( IList<Camera> cams , Rect texRect )
	{
		// Every camera draws into one shared target in list order, so later cameras paint over
		// earlier ones; SortCameras can order them by depth first.
		RenderTexture renderTex = RenderTexture.GetTemporary( ( int )texRect.width , ( int )texRect.height , 24 );
		RenderTexture.active = renderTex;
		for (int i = 0, imax = cams.Count; i < imax; ++i) {
            cams[i].targetTexture = renderTex;
            cams[i].Render();
		}
		
		Texture2D tex = new Texture2D( ( int )texRect.width , ( int )texRect.height , TextureFormat.RGB24 , false );
		tex.ReadPixels(texRect, 0, 0);
		tex.Apply();

		// Targets are cleared after the read so the cameras render to the screen again.
		for (int i = 0, imax = cams.Count; i < imax; ++i) {
            cams[i].targetTexture = null;
		}
		RenderTexture.active = null;
		RenderTexture.ReleaseTemporary( renderTex );
		return tex;
	}

	public static void SortCameras( List<Camera> cams )
	{
		if ( cams == null )
			return;
		
		cams.Sort( delegate ( Camera cam1 , Camera cam2 ) {

			if ( cam1 == cam2 )
				return 0;
			// Null cameras sort before all others.
			if ( null == cam1 )
				return -1;
			if ( null == cam2 )
				return 1;

			// Depths are truncated to int before subtracting, so depths 1.2 and 1.8 compare as
			// equal.
			return ( int )cam1.depth - ( int )cam2.depth;
		}
		);
	}


	/// <summary>
	/// 保存截图到指定目录
	/// </summary>
	public static string SaveCapture( string picName , Texture2D tex )
	{
		// Returns null and writes nothing when the name is empty or the texture is missing.
		if ( string.IsNullOrEmpty( picName ) || null == tex )
			return null;
		
		string capturePath = GameFileUtil.GetFilePath(GameFileType.CapturePicture , picName, GameFileUseType.CreatePathWrite );
		File.WriteAllBytes( capturePath , tex.EncodeToJPG() );
		return capturePath;
	}
}
