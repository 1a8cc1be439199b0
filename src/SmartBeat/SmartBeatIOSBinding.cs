/*
 * Declares an empty SmartBeatIOSBinding class in the SmartBeat namespace.
 */
using UnityEngine;

namespace SmartBeat
{
    public class SmartBeatIOSBinding
    {
    }
}
