/*
 * Keeps a particle emitter's pixelsPerUnit at 660 divided by the ancestors' combined y scale, and
 * runs it only while that scale is steady and at least 0.2. Update drives this every frame, while
 * Play and Stop only set a flag that it reads.
 */
using UnityEngine;

public class PixelPerUnit : MonoBehaviour
{
    public SpriteToParticlesAsset.TextureToParticles ttp;

    private float beforeScale;
    private float enableScale = 0.2f;
    private bool enabledTtP = true;

    void OnDisable()
    {
        if (ttp != null)
        {
            ttp.Stop();
            ttp.Clear();
        }
    }

    void Update()
    {
        UpdatePlay();
    }

    public void Play()
    {
        enabledTtP = true;
    }

    public void Stop()
    {
        enabledTtP = false;
    }

    public void UpdatePlay()
    {
        if (ttp == null)
        {
            return;
        }
        var scale = GetLocalScale();
        var newPixelPerUnit = 1f / scale;
        var changed = (beforeScale != scale);
        beforeScale = scale;
        // Any frame in which the scale changed turns the emitter off; it resumes on the next frame
        // with an unchanged scale.
        var isOn = enabledTtP && changed == false && scale > 0 && scale >= enableScale;
        if (ttp.enabled != isOn)
        {
            ttp.enabled = isOn;
        }
        if (isOn == false)
        {
            ttp.Stop();
            ttp.Clear();
            return;
        }
        // For example, a scale of 0.5 gives 1320; Reinitialize runs only when that value differs
        // from the current one.
        var size = 660 * newPixelPerUnit;
        if (ttp.pixelsPerUnit != size)
        {
            ttp.pixelsPerUnit = size;
            ttp.Reinitialize();
            ttp.Play();
        }
        else
        {
            ttp.Play();
        }
    }

    public void Cache()
    {
        if (ttp == null)
        {
            return;
        }
        var newPixelPerUnit = 1f / GetLocalScale();
        var size = 660 * newPixelPerUnit;
        ttp.pixelsPerUnit = size;
        ttp.Reinitialize();
    }

    private float GetLocalScale()
    {
        var currentTransform = transform.parent;
        var scale = currentTransform.localScale.y;
        // The topmost transform, having no parent, is left out: parent 0.5, grandparent 0.8 and
        // root 2 give 0.4. A parent is required.
        while (currentTransform.parent != null)
        {
            currentTransform = currentTransform.parent;
            if (currentTransform.parent != null)
            {
                scale *= currentTransform.localScale.y;
            }
        }
        return scale;
    }
}
