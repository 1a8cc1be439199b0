using UnityEngine;

/// <summary>
/// A ribbon through cPointCount points: each point is a pair of vertices across the line, its
/// width running from startWidth at the head to endWidth at the tail plus the point's own size.
/// Subclasses fill positions, sizes, colors and uv and commit them.
/// </summary>
public abstract class TrailEffect : MonoBehaviour
{
	protected const int cPointCount = 23;

	public float startWidth = 20f;
	public float endWidth = 20f;

	protected Vector2[] positions = new Vector2[cPointCount];
	protected float[] sizes = new float[cPointCount];
	protected Color[] colors = new Color[cPointCount * 2];
	protected Vector2[] uv = new Vector2[cPointCount * 2];

	private Vector3[] vertices = new Vector3[cPointCount * 2];
	private Mesh _mesh;
	private Material _material;
	private Transform _cacheTransform;

	protected abstract string shaderPath { get; }

	public Transform cacheTransform { get { if (!_cacheTransform) _cacheTransform = transform; return _cacheTransform; } }
	protected Mesh mesh { get { return _mesh; } }
	protected Material material { get { return _material; } }

	/// <summary>
	/// Makes the mesh and material the first time, or again when force is set.
	/// </summary>
	public void Initialize(bool force)
	{
		if (_mesh && !force)
		{
			return;
		}
		for (int i = colors.Length - 1; 0 <= i; --i)
		{
			colors[i] = Color.white;
		}
		int[] triangles = new int[(cPointCount - 1) * 6];
		for (int i = 0; i < cPointCount - 1; i++)
		{
			int v = i * 2;
			int t = i * 6;
			triangles[t] = v;
			triangles[t + 1] = v + 2;
			triangles[t + 2] = v + 1;
			triangles[t + 3] = v + 1;
			triangles[t + 4] = v + 2;
			triangles[t + 5] = v + 3;
		}
		_mesh = new Mesh();
		_mesh.vertices = vertices;
		_mesh.colors = colors;
		_mesh.uv = uv;
		_mesh.triangles = triangles;
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if (meshFilter == null) meshFilter = gameObject.AddComponent<MeshFilter>();
		meshFilter.mesh = _mesh;
		MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
		if (meshRenderer == null) meshRenderer = gameObject.AddComponent<MeshRenderer>();
		_material = new Material(Shader.Find(shaderPath));
		meshRenderer.material = _material;
	}

	/// <summary>
	/// Builds the vertex pairs from the points; a point's pair lies across the line towards the
	/// next point.
	/// </summary>
	protected void TransformMesh(bool commit)
	{
		for (int i = 0; i < cPointCount; i++)
		{
			Vector2 dir = i + 1 < cPointCount ? positions[i] - positions[i + 1] : positions[i - 1] - positions[i];
			Vector2 normal = dir.sqrMagnitude > 0f ? new Vector2(-dir.y, dir.x).normalized : Vector2.up;
			float width = (Mathf.Lerp(startWidth, endWidth, i / (float)(cPointCount - 1)) + sizes[i]) * 0.5f;
			vertices[i * 2] = positions[i] + normal * width;
			vertices[i * 2 + 1] = positions[i] - normal * width;
		}
		if (commit)
		{
			_mesh.vertices = vertices;
		}
	}

	protected void CommitMesh()
	{
		TransformMesh(true);
		CommitColors();
		CommitUV();
		_mesh.RecalculateBounds();
	}

	protected void CommitColors()
	{
		_mesh.colors = colors;
	}

	protected void CommitUV()
	{
		_mesh.uv = uv;
	}

	protected virtual void OnDestroy()
	{
		if (_mesh) Destroy(_mesh);
		if (_material) Destroy(_material);
	}
}
