using UnityEngine;

// メモリ上に暗号化して保存する int 

public class EntangledInt
{
   
    /// <summary>
    /// The value that will be be synchrionized
    /// </summary>
    private int m_Value;

    /// <summary>
    /// A mask to use for the original value
    /// </summary>
    private int m_Mask;

    public EntangledInt()
    {
        _Initialize(0);
    }

    public EntangledInt(int i)
    {
        _Initialize(i);
    }

    ~EntangledInt()
    {
    }

    public void UnRegister()
    {
    }

    void _Initialize(int i)
    {
        // The mask is random, so equal values have different stored bit patterns. A non-negative
        // mask is XORed into the value and removed again when read.
        System.Random randomGen = new System.Random();
        m_Mask = randomGen.Next( 0, int.MaxValue );
        m_Value = i ^ m_Mask;
    }
    
    public int Value
    {
        get 
        { 
            return this._value;
        }
        set 
        {
            int changedValue = value ^ m_Mask;
            // only update if the value has changed
            if( m_Value != changedValue )
            {
                m_Value = changedValue;
            }
        } 
    }

    int _value
    {
        get 
        { 
            return m_Value ^ m_Mask;            
        }
    }
}
