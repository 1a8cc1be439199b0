/*
 * Fills one page of a paged multi-stamp list under a UIGrid and reuses pooled button objects from
 * call to call. Initialize works out which slice of the data list belongs to the page. It binds
 * each slot to a pooled or newly created stamp button and hides any extra stamp buttons. It then
 * pads the page to its fixed size with empty placeholder colliders and repositions the grid. Both
 * pools only grow: later calls switch objects on and off instead of destroying them. SetActive and
 * SetActiveCollider forward to every pooled stamp button, then toggle the placeholder colliders
 * through EmptyButtonColliderActive.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class MultiStampListItem : MonoBehaviour
{
    public GameObject multiStampItemButtonPrefab;
    public GameObject multiStampItemEmptyButtonPrefab;
    public UIGrid grid;

    /// <summary>
    /// Pooled stamp buttons; index n holds the n-th filled slot of the page, and entries past the
    /// current fill count are kept but deactivated.
    /// </summary>
    private List<MultiStampItemButton> multiStampItemButtons = new List<MultiStampItemButton>();
    /// <summary>
    /// Pooled placeholder colliders for unfilled slots; this pool grows on demand like the button
    /// pool.
    /// </summary>
    private List<BoxCollider> multiStampItemEmptyButtons = new List<BoxCollider>();

    /// <summary>
    /// このリストアイテムの初期化処理
    /// </summary>
    /// <param name="_MaxItemCount">１アイテム辺りの最大数</param>
    /// <param name="_listItemNo">何番目のアイテムか（ページ）</param>
    /// <param name="_dataList">マルチメダルデータ</param>
    /// <param name="_intervalCallback">回すボタンをタップしたときのコールバック</param>
    public void Initialize(int _MaxItemCount, int _listItemNo, List<MultiStampData> _dataList, System.Action _intervalCallback)
    {
        var multiStampItemButtonListCount = 0;
        var startIndex = _listItemNo * _MaxItemCount;
        // The page covers indices startIndex up to but not including endIndex, with endIndex
        // capped at the list size; e.g. 6 per page, page 1 and 9 items give 6 to 9, so three stamp
        // buttons and three placeholders. A page past the end gives an endIndex below startIndex,
        // so no stamp buttons are bound.
        var endIndex = (_MaxItemCount + (_listItemNo * _MaxItemCount)) >= _dataList.Count ?
            _dataList.Count : _MaxItemCount + (_listItemNo * _MaxItemCount);

        // dataList分ボタンを作成
        for (int i = startIndex; i < endIndex; i++)
        {
            MultiStampItemButton multiStampItemButton = null;
            // A button is created only when the pool has no entry for this slot yet; otherwise the
            // existing one is reused and reactivated.
            if (multiStampItemButtons.Count < multiStampItemButtonListCount + 1)
            {
                multiStampItemButton = ResourceManager.CreateObject<MultiStampItemButton>(multiStampItemButtonPrefab, grid.transform);
                multiStampItemButtons.Add(multiStampItemButton);
            }
            else
            {
                multiStampItemButton = multiStampItemButtons[multiStampItemButtonListCount];
                multiStampItemButton.gameObject.SetActive(true);
            }

            multiStampItemButton.SetState(_dataList[i], _intervalCallback);
            multiStampItemButtonListCount++;
        }
        for (int i = multiStampItemButtonListCount; i < multiStampItemButtons.Count; i++)
        {
            multiStampItemButtons[i].gameObject.SetActive(false);
        }

        // 足りない分 EmptyButton を追加
        for (int i = multiStampItemButtonListCount; i < _MaxItemCount; i++)
        {
            var emptyIndex = i - multiStampItemButtonListCount;
            if (multiStampItemEmptyButtons.Count < emptyIndex + 1)
            {
                multiStampItemEmptyButtons.Add(ResourceManager.CreateObject<BoxCollider>(multiStampItemEmptyButtonPrefab, grid.transform));
            }
            multiStampItemEmptyButtons[emptyIndex].gameObject.SetActive(true);
        }
        // Placeholders from 0 up to (max minus filled) were just activated, so every pooled
        // placeholder from that count onward is hidden.
        for (int i = _MaxItemCount - multiStampItemButtonListCount; i < multiStampItemEmptyButtons.Count; i++)
        {
            multiStampItemEmptyButtons[i].gameObject.SetActive(false);
        }
        // Runs last so the grid lays out the final set of stamp buttons and placeholders.
        grid.Reposition();
    }

    // マルチメダルを回した直後の EmptyButton のON/OFF制御
    public void EmptyButtonColliderActive(bool _active)
    {
        if (multiStampItemEmptyButtons == null) return;

        foreach (var multiStampItemEmptyButton in multiStampItemEmptyButtons)
        {
            // Only the collider component is toggled, not its GameObject, so placeholders stay
            // visible but stop receiving taps; the comparison skips writes that would change
            // nothing.
            if (multiStampItemEmptyButton.enabled != _active)
            {
                multiStampItemEmptyButton.enabled = _active;
            }
        }
    }

    public void SetActive(bool _active)
    {
        if (multiStampItemButtons != null)
        {
            for (int i = 0; i < multiStampItemButtons.Count; i++)
            {
                multiStampItemButtons[i].SetActive(_active);
            }
        }
        EmptyButtonColliderActive(_active);
    }

    public void SetActiveCollider(bool _active)
    {
        if (multiStampItemButtons != null)
        {
            for (int i = 0; i < multiStampItemButtons.Count; i++)
            {
                multiStampItemButtons[i].SetActiveCollider(_active);
            }
        }
        EmptyButtonColliderActive(_active);
    }
}
