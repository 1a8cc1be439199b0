/*
 * Drives the paged scroll list on the loading tips screen. Awake builds one page-marker sprite per
 * tip title and shows tip 0. While the spring panel is active, Update turns the scroll position
 * into a page index, lights that page's marker and shows its title and text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// LoadingTiptシーン用のスクロールシーン.
public class LoadingRollListAdviser : RollListAdviser {

		public float defaultWidth { get; private set; }
		public float rate = 0.0f;   //何項目で一周するか.
		public int max = 0;         //リストの項目数.
		public UILabel text;    //スクロール項目内のテキスト.
		public UILabel title;

		public GameObject   pageSymbolPrefab;
		public UIGrid       loadingParent;
		[HideInInspector]
		public List<UISprite>       images;

		public override void Awake()
		{
				base.Awake();

				defaultWidth = this.scrollView.localPosition.x;

	      // This runs before max is reassigned below, so it uses the max set in the inspector.
	      rate = max / itemSize;
	  
	      this.max = GameConfig.downLoadTipsTitleList.Count;
	      CreatePageSymbols(this.max);
				SetTips(0);
	      ResetImages (0);

    }

    private void CreatePageSymbols(int _pageCount) {
    
      // Markers already present are reused, so the symbols are only created once.
      if (this.images.Count> 0) {
        return;
      }
      for (int i = 0; i < _pageCount; i++) {
    
          Transform childTransform = ResourceManager.CreateObject<Transform>(this.pageSymbolPrefab, loadingParent.transform);
          childTransform.parent = this.loadingParent.transform;
          childTransform.localScale = Vector3.one;
    
          this.images.Add(childTransform.GetComponent<UISprite>());
      }
      // Setting maxPerLine to the page count keeps all the markers on one row.
      this.loadingParent.maxPerLine = _pageCount;

      this.loadingParent.Reposition();

    }

		#region Update item method.

		// 丸を変更
		public void ResetImages(int _current) {
      foreach (UISprite sprite in this.images) {
        sprite.spriteName = "slide_paging_off";
      }
      // _current must index an existing marker.
      images[_current].spriteName = "slide_paging_on";
		}

		// Tipsの文・タイトルを変更.
		public void SetTips(int _targetIndex) {

			// An index past either list falls back to string.Empty for that entry.
			string titleScript = (GameConfig.downLoadTipsTitleList.Count> _targetIndex) ? GameConfig.downLoadTipsTitleList[_targetIndex] : string.Empty;
			this.title.text = ed.GetLanguageData(titleScript);

			string tipScript = (GameConfig.downLoadTipsTextList.Count> _targetIndex) ? GameConfig.downLoadTipsTextList[_targetIndex] : string.Empty;
			this.text.text = ed.GetLanguageData(tipScript);
		}
					
		#endregion


		#region  Update

		
		public void Update()
		{
				if (this.springPanel.isActiveAndEnabled) {
						Vector3 currentPos = this.scrollView.localPosition;
						// The position is divided by the item size and wrapped by max to give a
						// page index. For example, with max 5: x = -200 gives -2, so the index is
						// 2. x = 300 gives 3, so 3 - 5 = -2, and the index is again 2.
						double result = Math.Round(currentPos.x / itemSize, 1);
		
						int recalc = ((int)result) % max;
						target = Mathf.Abs(recalc <= 0 ? recalc : recalc - max);
		
			      this.ResetImages(target);
						this.SetTips (target);
				}

		}
		#endregion
}
