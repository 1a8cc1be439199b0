/*
 * Builds the four category buttons, creates their objects, and keeps the active ones in a flick
 * menu and a rolling controller. The Reloading overload without arguments refreshes each button's
 * IsEnable. It rebuilds only when the set of valid Ids differs from the active set. The overload
 * with a page index rebuilds unless that index equals the default. OnReloading refills the active
 * list and the rolling item list in button order, moves the buttons between roots, resizes the
 * menu and clamps the page. Update passes the flick menu's indexes to the rolling controller each
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Refactoring category page.
/// </summary>
public class CategoryManager
{
    private FlickMenuBase m_FlickMenu = null;
    private RollingItemControllerTri m_RollingController = null;
    private Transform m_ButtonRoot = null;
    private float[] m_ButtonSelect = null;

    /// <summary>
    /// All buttons in creation order, so a list index matches CategoryButtonBase.Index.
    /// </summary>
    private List<CategoryButtonBase> m_ButtonList = new List<CategoryButtonBase>();
    private List<CategoryButtonBase> m_ActiveButtonList = new List<CategoryButtonBase>();

    /// <summary>
    /// ページを初期化です
    /// </summary>
    public static CategoryManager Create(
          GameObject eventTarget
        , FlickMenuBase flickMenu
        , RollingItemControllerTri rollingController
        , Transform cacheRoot
        , Transform buttonRoot
        , GameObject buttonPrefab)
    {
        var categoryManager = new global::CategoryManager();

        //ボタンを追加
        categoryManager.AddButton(new CategoryButtonMenu(cacheRoot)); 
        // The order Menu, StoryMission, EventMission, Arena keeps list positions equal to the
        // Index values.
        categoryManager.AddButton(new CategoryButtonStoryMission(cacheRoot));
        categoryManager.AddButton(new CategoryButtonEventMission(cacheRoot));
        categoryManager.AddButton(new CategoryButtonArena(cacheRoot));

        // SetButton must come before Reloading, because OnReloading uses ButtonMessage.
        for (int j = 0; j < categoryManager.m_ButtonList.Count; ++j)
        {
            categoryManager[j].SetButton(eventTarget,buttonPrefab);
        }

        // These fields must be set before Reloading, which uses all three.
        categoryManager.m_FlickMenu = flickMenu;
        categoryManager.m_ButtonRoot = buttonRoot;
        categoryManager.m_RollingController = rollingController;
        // On the first call the active list is empty, so the old set is 0. The valid set is Menu,
        // StoryMission and EventMission, 1|2|4 = 7, which triggers a rebuild at DefaultIndex.
        categoryManager.Reloading();

        return categoryManager;
    }

	/// <summary>
	/// Update the specified categoryManager.
	/// </summary>
	public void Update()
    {
        int index = m_FlickMenu.index;

        m_RollingController.OnEmulate(index, m_FlickMenu.dispIndex);
    }

    /// <summary>
    /// Add the button.
    /// </summary>
    /// <param name="button">Button.</param>
    private void AddButton(CategoryButtonBase button)
    {
        m_ButtonList.Add(button); 
    }

    public CategoryButtonBase this[int index]
    {
        get { return m_ButtonList[index]; }
        set { m_ButtonList[index] = value; }
    }

    /// <summary>
    /// Reset the specified categoryManager.
    /// </summary>
    /// <param name="pageIndex">Page index.</param>
    public void ResetMenu(int pageIndex)
    {
        // Clamps the page to the menu's range and sets the current and displayed index together.
        // For example, with count 3 a page of 5 becomes 2.
        m_FlickMenu.dispIndex = m_FlickMenu.index 
                              = Mathf.Clamp(pageIndex ,0 ,m_FlickMenu.count - 1);
    }

	/// <summary>
	/// Reloading the specified categoryManager and pageIndex.
	/// </summary>
	/// <param name="pageIndex">Page index.</param>
	public void Reloading(int pageIndex)
    {
        // This overload skips only when pageIndex equals DefaultIndex (2). Unlike the overload
        // without arguments, it does not refresh IsEnable first.
        if(IsReload(pageIndex) == false)
            return;

        OnReloading(pageIndex);
    }

    public void Reloading()
    {
        if (IsReload() == false)
            return;

        OnReloading(DefaultIndex);
    }

    /// <summary>
    /// This is 2. With Arena filtered out, the active list is Menu, StoryMission and EventMission,
    /// so page 2 is EventMission.
    /// </summary>
    int DefaultIndex{
        get { return (int)CategoryButtonBase.Index.EventMission; }
    }

    /// <summary>
    /// Determines if is reload the specified categoryManager.
    /// </summary>
    /// <returns> true:valid </returns>
    private bool IsReload()
    {
        // Combines the Ids of the buttons active after the last rebuild.
        var oldIg = 0;
        for (int i = 0; i < m_ActiveButtonList.Count; ++i)
        {
            oldIg |= m_ActiveButtonList[i].Id;
        }
        var nowIg = 0;
        for (int i = 0; i < m_ButtonList.Count; ++i)
        {
            // This side effect refreshes IsEnable on every button, and OnReloading reads the
            // refreshed values.
            m_ButtonList[i].IsEnable = m_ButtonList[i].CheckValid();

            if (m_ButtonList[i].IsEnable == false)
                continue;

            nowIg |= m_ButtonList[i].Id;
        }

        // Returns true only when the sets differ; for example, both being 7 gives false and no
        // rebuild.
        return (oldIg == nowIg) == false;
    }

    /// <summary>
    /// Determines if is reload the specified categoryManager and pageIndex.
    /// </summary>
    /// <returns><c>true</c>, if is reload was ised, <c>false</c> otherwise.</returns>
    /// <param name="pageIndex">Page index.</param>
    private bool IsReload(int pageIndex)
    {
        return !(DefaultIndex == pageIndex);
    }

    /// <summary>
    /// Raises the reloading event.
    /// </summary>
    /// <param name="pageIndex">Page index.</param>
    private void OnReloading(int pageIndex)
    {
        // Both lists are cleared and refilled in the same loop, so rolling item i always belongs
        // to m_ActiveButtonList[i].
        m_ActiveButtonList.Clear();
        m_RollingController.itemList.Clear();

        for (int i = 0; i < m_ButtonList.Count; ++i)
        {
            if (m_ButtonList[i].IsEnable)
            {
                m_ActiveButtonList.Add(m_ButtonList[i]);
                // The rolling controller receives the buttons' GameObjects rather than the button
                // objects.
                m_RollingController.itemList.Add(m_ButtonList[i].ButtonMessage.gameObject);
                m_ButtonList[i].Enable(m_ButtonRoot);
            }
            else
            {
                m_ButtonList[i].Disable();
            }
        }
        // Renew is given the new active count before ResetMenu, which clamps against
        // m_FlickMenu.count.
        m_FlickMenu.Renew(m_ActiveButtonList.Count);
        ResetMenu(pageIndex);
        m_RollingController.ReloadItemList();
    }
}
