/*
 * Captures what its camera renders into PNG files. Start waits one second, then points the camera
 * at a RenderTexture sized to the VirtualResolution and sets isReady; LateUpdate rebuilds that
 * texture whenever the virtual size changes. Capture only queues a request, and OnPostRender
 * serves at most one request per rendered frame, reading pixels into the request's texture,
 * writing the PNG to its path and invoking its callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;

[RequireComponent(typeof (Camera))]
[RequireComponent(typeof (VirtualResolution))]
public class SnapShot : MonoBehaviour 
{	
	private RenderTexture render;
	public class Format
	{
		Format(){}
		public Format(Texture2D texture, string path)
		{
			this.texture = texture;
			this.path = path;
		}

		public Format(Texture2D texture,Rect rect, int destX, int destY, string path, Action callback) : this(texture, path)
		{
			this.rect = rect;
			this.destX = destX;
			this.destY = destY;
			this.callback = callback;
		}
		public Texture2D texture;
		public string path = string.Empty;
		public Rect rect;
		public int destX;
		public int destY;
		public Action callback;
	}
	
	public Queue<Format> queue = new Queue<Format>();
	public bool isReady {get;set;}

	IEnumerator Start()
	{
		yield return new WaitForSeconds(1f);
		Camera camera = this.GetComponent<Camera>();
		camera.enabled = true;
		var vr = GetVR();
		render = new RenderTexture(vr.VirtualWidthInt, vr.VirtualHeightInt, 0);
		camera.targetTexture = render;
		isReady = true;
	}

	void UpdateSSFormat ()
	{
		var vr = GetVR();
		if ( render == null )
		{
			return;
		}
		// Nothing is rebuilt before Start has created the texture, or while the size is unchanged.
		if ( render.width == vr.VirtualWidthInt && render.height == vr.VirtualHeightInt)
		{
			return;
		}
		Camera camera = this.GetComponent<Camera>();
		GameObject.Destroy( render );
		render = new RenderTexture(vr.VirtualWidthInt, vr.VirtualHeightInt, 0);
		camera.targetTexture = render;
	}

	public void Capture(Format format)
	{
		queue.Enqueue( format );
	}

	void LateUpdate()
	{
		UpdateSSFormat();
	}
	
	void OnPostRender()
	{
		if ( false == queue.Any() )
		{
			return;
		}
		// Requests queued before Start finishes stay in the queue until isReady is set.
		if(!isReady)
		{
			return;
		}

        Format format = queue.Dequeue();
        Texture2D texture = format.texture;

        // ReadPixels copies from the active render target, which during OnPostRender is this
        // camera's RenderTexture.
        texture.ReadPixels(format.rect, format.destX, format.destY);
        texture.Apply();

        // 指定フォルダにPNG画像で保存する
        byte[] pngData = texture.EncodeToPNG();
		// The request's texture is destroyed after encoding, so callers must pass a texture they
		// no longer need.
		GameObject.Destroy( texture );
        File.WriteAllBytes(format.path, pngData );
		if(format.callback != null)
		{
			format.callback();
		}
	}
	public VirtualResolution GetVR ()
	{
		return this.GetComponent<VirtualResolution>();
	}
	public Camera GetCamera ()
	{
		return this.GetComponent<Camera>();
	}
}
