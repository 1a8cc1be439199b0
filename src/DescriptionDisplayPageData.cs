/*
 * Lists the transit modes in which a description may show; isTransitMode is a linear membership
 * test, and Clone copies the list so the copy can change on its own.
 */
using System.Collections.Generic;

[System.Serializable]
public class DescriptionDisplayPageData
{
    public List<TransitMode> transitModeList = new List<TransitMode>();

    // factory
    public static DescriptionDisplayPageData Create( params TransitMode[] transitMode )
    {
        // With no arguments the list stays empty, and isTransitMode then returns false for every
        // mode.
        var ret = new DescriptionDisplayPageData();
        for ( int i = 0; i < transitMode.Length; ++i )
        {
			ret.transitModeList.Add( transitMode[i] );
        }
        return ret;
    }

    //@breif 指定のT:GameStateBase.TransitMode が有効か.
    public bool isTransitMode( TransitMode transitMode )
    {
        foreach ( var mode in transitModeList )
        {
            if( mode == transitMode )
            {
                return true;
            }
        }
        return false;
    }

	public DescriptionDisplayPageData Clone()
	{
		DescriptionDisplayPageData ret = new DescriptionDisplayPageData();

		foreach(TransitMode mode in this.transitModeList)
		{
			ret.transitModeList.Add(mode);
		}

		return ret;
	}
}
