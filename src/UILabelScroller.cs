/*
 * Scrolls a one-line UILabel like a marquee when its width exceeds width. After delayTime it moves
 * left at speed; once past -(length + space) it jumps to screenWidth/2 and comes back at fastSpeed
 * until it crosses its start, where it snaps to the start and pauses for pauseTime. Setup runs
 * every frame and resets the label whenever its text or width changes.
 */
using UnityEngine;

public class UILabelScroller : MonoBehaviour
{
    public UILabel targetLabel;
    public float speed = 0.1f;
    public float fastSpeed = 1.0f;
    public float delayTime = 3.0f;
    public float pauseTime = 1.0f;
    public float width = 750f;
    public float screenWidth = 750f;
    public float space;
    private int length;
    private Vector3 startPosition = Vector3.zero;
    private string text = string.Empty;
    private float timer = 1f;

    private void Awake()
    {
    }

    private void Start()
    {
        if (targetLabel != null)
        {
            this.startPosition = targetLabel.cachedTransform.localPosition;
        }
        this.Setup();
        this.timer = this.delayTime;
    }

    private void Update()
    {
        this.Setup();
        if ((targetLabel != null) && (this.length > this.width))
        {
            if (this.timer <= 0f)
            {
                // True while the label is right of its start, i.e. coming back after a wrap, which
                // picks fastSpeed.
                bool flag = targetLabel.cachedTransform.localPosition.x > this.startPosition.x;
                targetLabel.cachedTransform.Translate(-(!flag ? this.speed : this.fastSpeed) * Time.deltaTime, 0f, 0f);
                // Crossing from right of the start to left of it during this step ends one loop.
                if ((flag != (targetLabel.cachedTransform.localPosition.x > this.startPosition.x)) && flag)
                {
                    targetLabel.cachedTransform.localPosition = this.startPosition;
                    this.timer = this.pauseTime;
                }
                else if (targetLabel.cachedTransform.localPosition.x < -(this.length + this.space))
                {
                    targetLabel.cachedTransform.localPosition = new Vector3(this.screenWidth / 2f, this.startPosition.y, this.startPosition.z);
                }
            }
            else
            {
                this.timer -= Time.deltaTime;
            }
        }
    }

    private void OnDestroy()
    {
    }

    public void Setup()
    {
        if (targetLabel != null)
        {
            if (!targetLabel.text.Equals(this.text) || (this.length != targetLabel.width))
            {
                targetLabel.cachedTransform.localPosition = this.startPosition;
                targetLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
                targetLabel.maxLineCount = 1;
                this.text = targetLabel.text;
                this.length = targetLabel.width;
                // Raising timer to at least pauseTime makes a changed text wait before it scrolls
                // again.
                if (this.pauseTime > this.timer)
                {
                    this.timer = this.pauseTime;
                }
            }
        }
    }
}
