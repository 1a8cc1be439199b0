/*
 * Vertical variant of the roll list. Initialize counts the children and scrolls to a clamped start
 * index, and Update derives the centered index from the y position to show or hide the top and
 * bottom arrows.
 */
using UnityEngine;
using Math = System.Math;
using Type = System.Type;

public class GashaRollListAdviser : RollListAdviser
{
	public GameObject			topArrowButton;		//上矢印
	public GameObject			bottomArrowButton;	//下矢印

	/**
	 * 初期化.
	 */
	public override void Initialize(int _setIndex = 0)
	{
		//指定されたポジションに位置合わせする
		max = contents.childCount;
		// Example: five children and _setIndex 7 give index 4; the upper bound never exceeds 99.
		int maxIndex = Mathf.Clamp(max - 1, 0, 99);
		int index = Mathf.Clamp (_setIndex, 0, maxIndex); //補正
		this.centerOnChild.SetStartScrollPosition(index, this.itemSize);

		initFlag = true;
	}
	
	/**
	 * 座標をリセットする.
	 */
	public void ResetPosition()
	{
		// スクロールまわりの調整.
		scrollViewScript.enabled = !ed.isNowTutorialPlay;
		this.scrollViewScript.ResetPosition();
	}
	
	/**
	 * 更新.
	 */
	public void Update()
	{
		if(!initFlag){ return; }

		if(this.springPanel.isActiveAndEnabled)
		{
			// ターゲットを求めるのに計算が必要である
			double localPosX = 0;
			// y is negated so the same index formula as the horizontal lists applies.
			localPosX = Math.Round (this.scrollView.localPosition.y * -1f / this.itemSize, 1);
			
			int position = (int)localPosX % this.max; //小数点以下防ごうぜ
			
			//0を枠外へ出した場合符号が逆になるので・・・
			this.target = position <= 0 ? Mathf.Abs (position) : Mathf.Abs (position - this.max);

			//念のため画像をオフに
			if(target <= 0)
			{
				//上端
				topArrowButton.SetActive(false);
			}
			else if (target > 0)
			{
				topArrowButton.SetActive(true);
			}

			// With a single item, both arrows end up hidden.
			if (target >= max - 1)
			{
				//下端
				bottomArrowButton.SetActive(false);
			}
			else if (target < max - 1)
			{
				bottomArrowButton.SetActive(true);
			}
		}
	}
}
