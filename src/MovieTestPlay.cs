using System.IO;
using UnityEngine;

/// <summary>
/// ムービーテスト用のスクリプト
/// </summary>
public class MovieTestPlay : MonoBehaviour
{
	/// <summary>
	/// ムービーを再生するシーンにアタッチされている
	/// カメラを入れてください
	/// </summary>
	public Camera camera;

	private const string usmPath = "SourceResources/CriMovieUsm/";
	private string[] usmFiles = null;
	private Vector3 movieScale = new Vector3(1.0f, 0.5f, 1.0f);
	private Vector2 scrollPosition = Vector2.zero;
	private Mesh mesh = null;

	private CriManaPlayer criManaPlayer = null;

	private const float scaleButtonWidth = 100f;
	private const float scaleButtonHeight = 50f;
	private const float UsmButtonWidth = 200f;
	private const float UsmButtonHeight = 50f;
	private bool isDrawGui = true;

	void Start()
	{
		CollectUsmFiles();
		CreateMesh();
	}

	void Update()
	{
	}

	void OnGUI()
	{
		if (!Application.isPlaying)
		{
			return;
		}

		GUILayout.BeginHorizontal();
		if (GUILayout.Button(isDrawGui ? "オフ" : "オン", GUILayout.Width(scaleButtonWidth / 2), GUILayout.Height(50)))
		{
			isDrawGui = !isDrawGui;
		}
		if (isDrawGui)
		{
			if (GUILayout.Button("1:1", GUILayout.Width(scaleButtonWidth), GUILayout.Height(50)))
			{
				SetMovieScale(new Vector3(1.0f, 1.0f, 1.0f));
			}
			if (GUILayout.Button("2:1", GUILayout.Width(scaleButtonWidth), GUILayout.Height(50)))
			{
				SetMovieScale(new Vector3(1.0f, 0.5f, 1.0f));
			}
		}
		GUILayout.EndHorizontal();
		if (isDrawGui)
		{
			scrollPosition = GUI.BeginScrollView(new Rect(0, scaleButtonHeight * 1.4f, UsmButtonWidth * 1.1f, UsmButtonHeight * 6), scrollPosition, new Rect(0f, 0f, UsmButtonWidth, usmFiles.Length * UsmButtonHeight));
			for (int i = 0; i < usmFiles.Length; ++i)
			{
				var usmFile = usmFiles[i];
				var usmName = Path.GetFileNameWithoutExtension(usmFile);

				if (GUI.Button(new Rect(0f, UsmButtonHeight * i, UsmButtonWidth, UsmButtonHeight), usmName))
				{
					PlayMovie(usmFile);
					SetMovieScale();
				}
			}
			GUI.EndScrollView();
		}
	}

	private string GetUsmPath()
	{
		return
			#if UNITY_EDITOR
				Application.dataPath + "/" + usmPath
			#else
				Application.dataPath + "/SourceResources/CriMovieUsm/"
			#endif
				;
	}

	/// <summary>
	/// SourceResources/CriMovieUsmフォルダから.usmファイルを収集する
	/// </summary>
	private void CollectUsmFiles()
	{
		usmFiles = Directory.GetFiles(GetUsmPath(), "*.usm");
	}

	/// <summary>
	/// カメラ座標系のメッシュを生成する
	/// </summary>
	private void CreateMesh()
	{
		if (mesh != null)
		{
			return;
		}

		Vector3 upperLeft = camera.ScreenToWorldPoint(Vector3.zero).FlipY();

		Vector3 lowerRight = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).FlipY();

		float width = (lowerRight.x - upperLeft.x) * 0.5f;

		mesh = new Mesh();
		mesh.vertices = new[]{
			new Vector3(upperLeft.x, width, 0f), new Vector3(lowerRight.x, width, 0f),
			new Vector3(upperLeft.x, -width, 0f), new Vector3(lowerRight.x, -width, 0f)
		};
		mesh.uv = new[]{
			new Vector2(1f, 0f), new Vector2(0f, 0f),
			new Vector2(1f, 1f), new Vector2(0f, 1f)
		};
		mesh.triangles = new[]{ 0, 1, 2, 2, 1, 3 };
	}

	private void PlayMovie(string usmPath)
	{
		// 既にCriManaPlayerが生成されていたら削除して再生成する必要がある
		if (criManaPlayer != null)
		{
			MeshRenderer meshRenderer = criManaPlayer.gameObject.GetComponent<MeshRenderer>();

			if (meshRenderer != null)
			{
				DestroyImmediate(meshRenderer.material);
				meshRenderer.material = null;
			}

			DestroyImmediate(criManaPlayer.gameObject);
			criManaPlayer = null;
		}

		GameObject obj = new GameObject("movie");
		MeshRenderer meshRenderrer = obj.AddComponent<MeshRenderer>();
		MeshFilter meshFilter = obj.AddComponent<MeshFilter>();

		meshRenderrer.material = new Material(Shader.Find("Unlit/Texture"));

		meshFilter.mesh = mesh;

		criManaPlayer = obj.AddComponent<CriManaPlayer>();
		criManaPlayer.playOnStart = true;
		criManaPlayer.loop = true;
		criManaPlayer.moviePath = usmPath;
	}

	void SetMovieScale(Vector3 scale)
	{
		movieScale = scale;
		if (criManaPlayer != null)
		{
			criManaPlayer.transform.localScale = scale;
		}
	}

	/// <summary>
	/// ムービーのサイズを更新する
	/// </summary>
	void SetMovieScale()
	{
		SetMovieScale(movieScale);
	}
}
