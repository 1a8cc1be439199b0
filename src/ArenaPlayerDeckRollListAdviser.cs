/*
 * Drives the arena player-team roller. It maps scroll position to a team index and makes that team
 * current while the spring panel moves. It hides the left arrow at the first team and the right
 * arrow at the last, and tracks whether the list is still scrolling. Initialize jumps straight to
 * a given index without animation.
 */
using UnityEngine;

public class ArenaPlayerDeckRollListAdviser : RollListAdviser
{
	public float rate;
	public UISprite RightArrowButton;
	public UISprite LeftArrowButton;

	// アイテム１つの移動幅を取る
	public float defaultWidth { get; private set; }
	public bool IsMove = false;
	private bool isPrevStatic = false;

	public bool isRollListStatic {
		get { return this.isPrevStatic; }
	}

	private float scrollPrevOffset = 0f;
	private int scrollStopCount = 0;

	public override void Awake()
	{
		base.Awake();
		defaultWidth = scrollView.localPosition.x;
		rate = (ed.getPvPTeamCount) / itemSize;
	}

	public override void Initialize(int _setIndex = 0)
	{
		base.Initialize(_setIndex);
		ResetPosition(_setIndex);
	}

	private void ResetPosition(int _setIndex) {
	    float pos = itemSize * _setIndex;
	    Transform tf_panel = this.panel.transform;
	    // The panel moves left by itemSize times the index while clipOffset moves right by the
	    // same amount, so the view lands on that item: index 2 with itemSize 100 gives x -200 and
	    // offset 200. Disabling SpringPanel keeps a running spring from pulling it away.
	    tf_panel.localPosition = tf_panel.localPosition.SetX(-pos);
	    Vector2 o = this.panel.clipOffset;
	    this.panel.clipOffset = new Vector4(pos, o.y);
	    SpringPanel sp = GetComponent<SpringPanel>();
	    if (sp != null) {
		sp.enabled = false;
	    }
	}

    public void Update()
    {
		if (SingleObject<SceneManager>.isInstance == true) {
			if (SingleObject<SceneManager>.instance.isTransiting == true) {
				return;
			}
		}else{
			return;
		}

		// Guards the integer modulo below, which would throw with max 0.
		if(max < 1)
		{
			return;
		}

		float numb = Mathf.Round((float)( scrollView.localPosition.x / itemSize));
            int numbA = (int)numb % max;
            this.target = Mathf.Abs(numbA <= 0 ? numbA : numbA - ed.getPvPTeamCount);
			if(this.target <= 0){
				this.LeftArrowButton.enabled = false;
			}else if(this.target > 0){
				this.LeftArrowButton.enabled = true;
			}

			if(this.target >= max - 1){
				this.RightArrowButton.enabled = false;
			}else if(this.target < max - 1){
				this.RightArrowButton.enabled = true;
			}

		if(springPanel.isActiveAndEnabled){
			int getTeamNo = (ed.getCurrentPvPTeamNo - 1);
			if(getTeamNo != this.target){
				int teamNo = this.target + 1;
				this.ed.SetCurrentPvPTeam(teamNo);
			}
		}

            // isRollListStatic turns true while clipOffset changes and false once two Updates in a
            // row see the same offset.
            if (Mathf.Approximately(this.scrollPrevOffset, this.panel.clipOffset.x))
            {
                if (this.scrollStopCount < 2 && (this.scrollStopCount += 1) >= 2 && this.isPrevStatic)
                {
                    this.isPrevStatic = false;
                }
            }
            else
            {
                if (!this.isPrevStatic)
                {
                    this.isPrevStatic = true;
                }

                this.scrollPrevOffset = this.panel.clipOffset.x;
                this.scrollStopCount = 0;
            }
        }

}
