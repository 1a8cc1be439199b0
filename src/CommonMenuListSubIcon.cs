/*
 * Builds a row of help-style sub icons from a list of sprite names. SetSubIcon destroys the
 * children already under createTransform and picks the inspector-set position array whose length
 * matches the name count, capped at four. CreateSubIcon then instantiates one prefab copy per
 * position and records each UISprite in uiSpriteList.
 */
using UnityEngine;
using System.Collections.Generic;

///ScriptメニューListに付けられる、ヘルプなどのサブアイコン
public class CommonMenuListSubIcon : MonoBehaviour
{
    public enum CreateSubIconType
    {
        zero,
        one,
        two,
        three,
        four,
    }

    public Transform       createTransform;
    public GameObject      menuListSubIconPrefab;
    public List<UISprite>  uiSpriteList = new List<UISprite>();

    /// <summary>
    /// The length of each array is the number of icons CreateSubIcon creates for that layout, and
    /// its entries set where those icons sit under createTransform.
    /// </summary>
    public Vector2[]       oneSubIconLocalPositions   = new Vector2[1];
    public Vector2[]       twoSubIconLocalPositions   = new Vector2[2];
    public Vector2[]       threeSubIconLocalPositions = new Vector2[3];
    public Vector2[]       fourSubIconLocalPositions  = new Vector2[4];

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
    }

    //サブアイコン表示
    //  in  subIconNameList:生成するアイコン名のリスト
    public void SetSubIcon( List<string> subIconNameList )
    {
        // A null or empty list returns early and leaves the current icons in place.
        if( subIconNameList == null ) { return; }
        if( subIconNameList.Count < 1 ) { return; }

        DeleteAllIcon();
        uiSpriteList.Clear();

        //表示アイコン数で位置を変える
        switch( subIconNameList.Count )
        {
            case 1 : CreateSubIcon( oneSubIconLocalPositions,   subIconNameList ); break;
            case 2 : CreateSubIcon( twoSubIconLocalPositions,   subIconNameList ); break;
            case 3 : CreateSubIcon( threeSubIconLocalPositions, subIconNameList ); break;
            case 4 : CreateSubIcon( fourSubIconLocalPositions,  subIconNameList ); break;
            //リストのアイコン数が5個以上の場合は"4個アイコン表示"と同じ
            default: CreateSubIcon( fourSubIconLocalPositions,  subIconNameList ); break;
        }
    }

    //指定場所にアイコン生成
    public void CreateSubIcon( Vector2[] subIconLocalPositions, List<string> subIconNameList )
    {
        // The loop runs over positions, not names, so with five or more names only the first four
        // get icons. Each position index also reads the name list.
        for (int index = 0; index < subIconLocalPositions.Length; ++index)
        {
            GameObject obj = GameObject.Instantiate(menuListSubIconPrefab) as GameObject;
            obj.transform.parent = createTransform;
            obj.transform.localScale    = Vector3.one;
            obj.transform.localPosition = new Vector3( subIconLocalPositions[index].x, subIconLocalPositions[index].y, 0.0f );

            UISprite uiSprite = obj.GetComponent<UISprite>();
            if( uiSprite != null )
            {
                // Lowering depth by index draws the first icon above later ones where they
                // overlap.
                uiSprite.depth = uiSprite.depth - index;
                uiSprite.spriteName = subIconNameList[index];
                uiSpriteList.Add( uiSprite );
            }
        }
    }

    //作成した全アイコン削除
    public void DeleteAllIcon()
    {
        if( createTransform.childCount < 1 ) { return; }
        // Destroy takes effect at the end of the frame, so childCount does not change during this
        // loop. Icons created right after this call are not affected.
        for (int index = 0; index < createTransform.childCount; ++index)
        {
            GameObject.Destroy( createTransform.GetChild( index ).gameObject );
        }
    }
}
