/*
 * Draws a jittering line trail on a TrailEffect mesh of 23 points, each point owning two vertices
 * for colour and uv. SetStartPosition must run first; it resets every point to one position with
 * zero alpha. UpdatePoint then pushes a new head point and shifts older ones back, and EndRemove
 * hides points one per call until it reports done. All three step to the next texture in
 * lineTextures, cycling through them.
 */
using System;
using UnityEngine;

public class ConnectLine : TrailEffect
{
    /// <summary>
    /// Number of points in use: UpdatePoint raises it up to limitPolygon, EndRemove lowers it to 0.
    /// </summary>
    private int currentIndex;
    private int texIndex;
    private int texLen;
    private float _cachedTextureLengthToUV = -1f;
    private float _cachedWidthInv = 1f;
    private float lastWidth;
    [SerializeField, Range(0f, 1f)]
    private float randomAlpha = 0.8f;
    private bool removeFirst = true;
    [Range(1f, 23f), SerializeField]
    private int limitPolygon = 0x17;
    [SerializeField]
    private Texture2D[] lineTextures = new Texture2D[0];

    /// <summary>
    /// Returns true once no points remain; otherwise it hides the last live point's two vertices
    /// and returns false, so it can be called each frame until it returns true.
    /// </summary>
    public bool EndRemove()
    {
        if (this.currentIndex <= 0)
        {
            return true;
        }
        this.SetTexture();
        // The first call after SetStartPosition also hides the point just past the live range,
        // guarded so index 23 is never written.
        if (this.removeFirst)
        {
            if (this.currentIndex < 0x17)
            {
                this.colors[this.currentIndex * 2].a = 0f;
                this.colors[(this.currentIndex * 2) + 1].a = 0f;
            }
            this.removeFirst = false;
        }
        this.currentIndex--;
        this.colors[this.currentIndex * 2].a = 0f;
        this.colors[(this.currentIndex * 2) + 1].a = 0f;
        this.CommitColors();
        return false;
    }

    public void FreeTexture()
    {
        // Skips null or destroyed entries, as Unity's bool conversion is false for them.
        for (int i = this.lineTextures.Length - 1; 0 <= i; i--)
        {
            Texture2D texture = this.lineTextures[i];
            if (texture)
            {
                Resources.UnloadAsset(texture);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        this.lineTextures = null;
    }

    /// <summary>
    /// Needs at least one texture and texLen from SetStartPosition; e.g. with 3 textures the index
    /// runs 0, 1, 2, 0.
    /// </summary>
    private void SetTexture()
    {
        base.material.mainTexture = this.lineTextures[this.texIndex];
        this.texIndex++;
        if (this.texLen <= this.texIndex)
        {
            this.texIndex = 0;
        }
    }

    public void SetStartPosition(Vector2 position)
    {
        this.texLen = this.lineTextures.Length;
        // Starting at a random texture and a random horizontal offset gives separate lines
        // different starting looks.
        this.texIndex = UnityEngine.Random.Range(0, this.texLen);
        base.Initialize(false);
        base.material.mainTextureOffset = new Vector2(UnityEngine.Random.value, 0f);
        this.SetTexture();
        this.currentIndex = 0;
        // All 23 points are reset, not only limitPolygon of them, with v = 0 and 1 on each point's
        // two vertices.
        for (int i = 0; i < 0x17; i++)
        {
            this.positions[i] = position;
            this.colors[i * 2].a = 0f;
            this.colors[(i * 2) + 1].a = 0f;
            this.uv[i * 2] = new Vector2(0f, 0f);
            this.uv[(i * 2) + 1] = new Vector2(0f, 1f);
        }
        this.removeFirst = true;
        this.CommitMesh();
    }

    public void UpdatePoint(Vector2 position)
    {
        base.Initialize(false);
        this.SetTexture();
        // Grows by one point per call until limitPolygon (1–23) is reached.
        this.currentIndex = Mathf.Min(this.currentIndex + 1, this.limitPolygon);
        this.colors[0].a = 1f - (UnityEngine.Random.value * this.randomAlpha);
        this.colors[1].a = 1f - (UnityEngine.Random.value * this.randomAlpha);
        // Copies go from the tail toward the head, so each read gets a value not yet overwritten;
        // the random alphas just set on point 0 move to point 1 here.
        for (int i = this.currentIndex - 1; 0 < i; i--)
        {
            this.positions[i] = this.positions[i - 1];
            this.sizes[i] = this.sizes[i - 1];
            int index = i * 2;
            int num3 = (i * 2) - 2;
            this.uv[index].x = this.uv[num3].x;
            this.uv[index + 1].x = this.uv[num3 + 1].x;
            this.colors[index].a = this.colors[num3].a;
            this.colors[index + 1].a = this.colors[num3 + 1].a;
        }
        Vector2 vector = position - this.positions[0];
        this.positions[0] = position;
        this.sizes[0] = ((UnityEngine.Random.value * 0.2f) - 0.1f) * this.startWidth;
        // The new head and the tail point at limitPolygon-1 are forced to alpha 0, so the strip
        // fades out at both ends.
        this.colors[0].a = this.colors[(this.limitPolygon * 2) - 2].a = this.colors[1].a = this.colors[(this.limitPolygon * 2) - 1].a = 0f;
        // uv.x advances by distance times texture height/width over start width; e.g. moving 10
        // units with a texture 256 wide and 64 high and width 5 adds 10 × 0.25 × 0.2 = 0.5.
        float num2 = (vector.magnitude * this.cachedTextureLengthToUV) * this.cachedWidthInv;
        this.uv[0].x += num2;
        this.uv[1].x += num2;
        this.TransformMesh(true);
        this.CommitColors();
        this.CommitUV();
        this.mesh.RecalculateBounds();
    }

    protected override string shaderPath
    {
        get
        {
            return "NT/Custom/ParticleVtxColor";
        }
    }

    private float cachedTextureLengthToUV
    {
        get
        {
            if (this._cachedTextureLengthToUV < 0f)
            {
                // Computed once from the first texture only.
                this._cachedTextureLengthToUV = ((float)this.lineTextures[0].height) / ((float)this.lineTextures[0].width);
            }
            return this._cachedTextureLengthToUV;
        }
    }

    private float cachedWidthInv
    {
        get
        {
            if (this.lastWidth != base.startWidth)
            {
                this._cachedWidthInv = 1f / base.startWidth;
                this.lastWidth = base.startWidth;
            }
            return this._cachedWidthInv;
        }
    }
}
