using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 複数のテクスチャをまとめたアトラス: the source textures are sheets of equal cells (e.g. 2048 x
/// 2048 of 128 x 128 icons), filled left to right, top to bottom, sheet after sheet; Add gives
/// each image id the next cell in that order.
/// </summary>
public class TextureCombiner : MonoBehaviour
{
	public int contentsWidth;
	public int contentsHeight;
	public float atlasInvWidth;
	public float atlasInvHeight;

	private int atlasWidth;
	private int atlasHeight;
	private ResourceManager.ShaderFormat format;
	private List<Texture2D> sheets = new List<Texture2D>();
	private List<Material> materials = new List<Material>();
	// image id -> cell number
	private Dictionary<uint, int> cells = new Dictionary<uint, int>();

	public void Init(int _atlasWidth, int _atlasHeight, int _contentsWidth, int _contentsHeight, ResourceManager.ShaderFormat _format)
	{
		atlasWidth = _atlasWidth;
		atlasHeight = _atlasHeight;
		contentsWidth = _contentsWidth;
		contentsHeight = _contentsHeight;
		format = _format;
		atlasInvWidth = 1f / atlasWidth;
		atlasInvHeight = 1f / atlasHeight;
	}

	/// <summary>
	/// Takes the sheets; the atlas size is that of the first sheet.
	/// </summary>
	public void Init(List<Texture2D> _textures, int _contentsWidth, int _contentsHeight, ResourceManager.ShaderFormat _format)
	{
		Clear();
		int width = (_textures.Count > 0 && _textures[0] != null) ? _textures[0].width : atlasWidth;
		int height = (_textures.Count > 0 && _textures[0] != null) ? _textures[0].height : atlasHeight;
		Init(width, height, _contentsWidth, _contentsHeight, _format);
		foreach (Texture2D texture in _textures)
		{
			sheets.Add(texture);
			materials.Add(ResourceManager.CreateMaterial(texture, format));
		}
	}

	/// <summary>
	/// Gives the image id the next cell; an id added before keeps its cell.
	/// </summary>
	public void Add(uint _imageId)
	{
		if (!cells.ContainsKey(_imageId))
		{
			cells.Add(_imageId, cells.Count);
		}
	}

	public void Clear()
	{
		foreach (Material material in materials)
		{
			if (material != null) Destroy(material);
		}
		materials.Clear();
		sheets.Clear();
		cells.Clear();
	}

	private int cellsPerSheet
	{
		get { return Mathf.Max(1, (atlasWidth / Mathf.Max(1, contentsWidth)) * (atlasHeight / Mathf.Max(1, contentsHeight))); }
	}

	/// <summary>
	/// The material of the sheet that holds the image, or null.
	/// </summary>
	public Material GetMaterial(uint _imageId)
	{
		int cell;
		if (!cells.TryGetValue(_imageId, out cell))
		{
			return null;
		}
		int sheet = cell / cellsPerSheet;
		return sheet < materials.Count ? materials[sheet] : null;
	}

	/// <summary>
	/// The bottom-left UV of the image's cell (UV origin bottom left).
	/// </summary>
	public Vector2 GetUV(uint _imageId)
	{
		int cell;
		if (!cells.TryGetValue(_imageId, out cell) || contentsWidth <= 0 || contentsHeight <= 0)
		{
			return Vector2.zero;
		}
		int columns = Mathf.Max(1, atlasWidth / contentsWidth);
		int index = cell % cellsPerSheet;
		int column = index % columns;
		int row = index / columns;
		return new Vector2(column * contentsWidth * atlasInvWidth, 1f - (row + 1) * contentsHeight * atlasInvHeight);
	}
}
