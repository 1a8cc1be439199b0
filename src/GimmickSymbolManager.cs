/*
 * Shows the gimmick icons for one mission in a grid, plus a popup describing whichever icon is
 * under the pointer. InitGimmickData rebuilds the icons from the ExternalData singleton's gimmick
 * list, filtered by the mission's type ids. It then lays them out, fits the box collider around
 * them and toggles the empty-text and background objects. Press and drag events hit-test the
 * pointer against each icon in virtual-resolution coordinates, track the hit in SelectIndex, show
 * the popup above that icon and hide it on release or a miss. Awake creates and hides the popup
 * before any input arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GimmickSymbolManager : LanguageUtil
{
    /// <summary>
    /// Marks that no icon is selected; OnGrab treats it like any other index outside 0 to Count - 1
    /// and hides the popup.
    /// </summary>
    const int INDEX_OUT_OF_RANDE = -1;
    public VirtualResolution virtualResolution;

    public UIGrid gimmickGrid;

    public BoxCollider gimmickCollider;

    public GameObject gimmickBG;

    public GameObject noneText;

    protected int GimmickCount { set; get; }

    private Popup gimmickSymbolPopup;


    protected UInt32 missionId;

    protected List<GimmickSymbol> gimmickIcons = new List<GimmickSymbol>();

    /// <summary>
    /// Index into gimmickIcons of the icon whose popup is showing. It is reset before the list is
    /// rebuilt, so it never refers to a destroyed icon.
    /// </summary>
    protected int SelectIndex = INDEX_OUT_OF_RANDE;


    void Awake()
    {
        var objPrefab = Resources.Load("Prefabs/Common/Popup");
        this.gimmickSymbolPopup = (Instantiate(objPrefab) as GameObject).GetComponent<Popup>();
        this.gimmickSymbolPopup.gameObject.layer = gameObject.layer;
        this.gimmickSymbolPopup.transform.SetParent(this.transform);
        this.gimmickSymbolPopup.transform.localPosition = Vector3.zero;
        this.gimmickSymbolPopup.transform.localScale = Vector3.one;

        this.OnReleaseGimmickSymbol();
    }


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void InitGimmickData(UInt32 id, bool windowFlag = false)
    {
        missionId = id;
        SelectIndex = INDEX_OUT_OF_RANDE;

        if (SingleObject<ExternalData>.isInstance)
        {
            var ed = SingleObject<ExternalData>.instance;

            var listG = ed.GetGimmickDataList();

            // Old icons are removed only inside this branch; when no ExternalData instance exists,
            // the previous icons stay and the layout below runs on them.
            Delete();

            if (ed.mapGimmickListData.ContainsKey(missionId))
            {
                foreach (var gtid in ed.mapGimmickListData[missionId])
                {
                    // A type id with no gimmick entry is skipped, and so is a disabled entry; Find
                    // takes the first match, and a type id listed twice yields two icons.
                    if (listG.Exists(gmcId => gmcId.typeId == gtid))
                    {
                        var realGimmick = listG.Find(gmcId => gmcId.typeId == gtid);
                        if (!realGimmick.enabled)
                            continue;

                        var icon = new GameObject("GimmickIcons_" + realGimmick.typeId);
                        icon.layer = gameObject.layer;

                        var gimmickSymbol = icon.AddComponent<GimmickSymbol>();
                        gimmickSymbol.gimmickData = realGimmick;
                        gimmickSymbol.Initialize((uint)realGimmick.imageId, 20);
                        gimmickSymbol.transform.parent = gimmickGrid.transform;
                        gimmickSymbol.transform.localPosition = Vector3.zero;
                        gimmickSymbol.transform.localScale = Vector3.one;

                        gimmickIcons.Add(gimmickSymbol);
                    }
                }
            }
        }

        // Reposition runs after every icon is parented, so the local positions read by the bounds
        // loop are already final.
        this.gimmickGrid.Reposition();

        if (gimmickIcons.Count > 0)
        {
            this.noneText.SetActive(false);
            // The bounds start at 0, so the origin is always inside them; icons at x = 80 and 160
            // give left 0 and right 160, and with 64-wide icons boxW = 160 - 0 + 64 = 224, centred
            // at x = 80.
            float left = 0, right = 0, bottom = 0, top = 0;

            foreach (var gi in gimmickIcons)
            {
                if (left > gi.transform.localPosition.x)
                    left = gi.transform.localPosition.x;
                if (right < gi.transform.localPosition.x)
                    right = gi.transform.localPosition.x;
                if (bottom > gi.transform.localPosition.y)
                    bottom = gi.transform.localPosition.y;
                if (top < gi.transform.localPosition.y)
                    top = gi.transform.localPosition.y;
            }


            // Every icon is sized from the first icon's texture.
            float boxW = right - left + gimmickIcons[0].texture.width;
            float boxH = top - bottom + gimmickIcons[0].texture.height;

            // The collider is centred on the middle of the icon bounds, so it covers the grid
            // wherever it is laid out relative to the origin.
            this.gimmickCollider.center = new Vector3((left + right) / 2, (top + bottom) / 2, 0);
            this.gimmickCollider.size = new Vector3(boxW, boxH, this.gimmickCollider.size.z);
        }
        else
        {
            this.noneText.SetActive(true);
        }


        // Passing windowFlag true hides the background, whether or not any icons were found.
        this.gimmickBG.SetActive(!windowFlag);
    }

    public void Delete()
    {
        foreach (var symbol in gimmickIcons)
        {
            // Detaching before Destroy takes the icon out of the grid at once, because Unity
            // destroys the object only at the end of the frame.
            symbol.transform.parent = null;
            Destroy(symbol.gameObject);
        }

        gimmickIcons.Clear();
    }

    private void ShowWindow(Vector3 setPosition, string name, string exp)
    {
        // The popup is shown and hidden only through its panel alpha; the popup object itself
        // stays active.
        gimmickSymbolPopup.panel.alpha = 1;
        gimmickSymbolPopup.Initialize(name, exp, setPosition);
    }

    private void OnReleaseGimmickSymbol()
    {
        gimmickSymbolPopup.panel.alpha = 0;
    }

    /// <summary>
    /// A press starts a hit test, and a release always clears the selection and hides the popup.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            OnGrab();
        }
        else
        {
            OnDrop();
        }
    }

    void OnDrag(Vector2 delta)
    {
        OnGrab();
    }

    void OnGrab()
    {
        int grabIndex = CheckInGimmickIcon();

        // Leaving early when the hit index is unchanged stops every drag event over the same icon
        // from re-initialising the popup.
        if (grabIndex == SelectIndex)
            return;

        SelectIndex = grabIndex;

        if (SelectIndex >= 0 && SelectIndex < gimmickIcons.Count)
        {
            string title = SingleObject<ExternalData>.instance.GetLanguageData(gimmickIcons[SelectIndex].gimmickData.titleLangId);
            string text = SingleObject<ExternalData>.instance.GetLanguageData(gimmickIcons[SelectIndex].gimmickData.textLangId);

            Vector3 mvPos = gimmickIcons[SelectIndex].transform.localPosition;

            // The popup is placed 100 units above the icon's local position.
            ShowWindow(new Vector3(mvPos.x, mvPos.y + 100, mvPos.z), title, text);
        }
        else
        {
            OnReleaseGimmickSymbol();
        }
    }

    private int CheckInGimmickIcon()
    {
        Vector3 gPos = virtualResolution.TransformToVirtual(transform.position);
        Vector3 mPos = virtualResolution.GetMousePosition(Input.mousePosition);

        // The pointer is made relative to this object so it can be compared with the icons' local
        // positions.
        float mouseX = mPos.x - gPos.x;
        float mouseY = mPos.y - gPos.y;

        int inIndex = INDEX_OUT_OF_RANDE;

        for (int i = 0; i < gimmickIcons.Count; i++)
        {
            // The edges are exclusive, so a pointer exactly on a border misses. If icons overlap,
            // the highest index wins because later matches overwrite inIndex. Half-sizes use
            // integer division, so a width of 65 gives 32.
            float left = gimmickIcons[i].transform.localPosition.x - gimmickIcons[i].texture.width / 2;
            float right = gimmickIcons[i].transform.localPosition.x + gimmickIcons[i].texture.width / 2;
            float top = gimmickIcons[i].transform.localPosition.y + gimmickIcons[i].texture.height / 2;
            float bottom = gimmickIcons[i].transform.localPosition.y - gimmickIcons[i].texture.height / 2;

            if (left < mouseX && right > mouseX && top > mouseY && bottom < mouseY)
            {
                inIndex = i;
            }
        }
        return inIndex;
    }

    void OnDrop()
    {
        SelectIndex = INDEX_OUT_OF_RANDE;

        OnReleaseGimmickSymbol();
    }
}
