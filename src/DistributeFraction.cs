/*
 * Rounds a set of float shares to whole numbers whose total is the sum rounded up. Set stores each
 * floor and its fraction, and Distribute adds one to the entries with the largest fractions until
 * that total is reached.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DistributeFraction<KeyT>
{

    class Value {
        public int value;
        public float frac;

        public Value(float value) {
            this.value = Mathf.FloorToInt (value);
            this.frac = value - this.value;
        }

        /// <summary>
        /// Sorts larger fractions first and null entries last.
        /// </summary>
        public static int Comparison(Value b, Value a) {
            if (a == null) {
                return b != null ? -1 : 0;
            }

            if (b == null) {
                return 1;
            }

            if (a.frac == b.frac) {
                return 0;
            }

            return a.frac < b.frac ? -1 : 1;
        }

        public void Increment() {
            ++value;
            frac = 0;
        }
    }

    Dictionary<KeyT, Value> values = new Dictionary<KeyT, Value>();
    float sum;

    public int this[KeyT key] {
        get { return values.ContainsKey (key) ? (int)values [key].value : 0; }
    }

    public void Set(KeyT key, float value) {
        // A key already present is ignored, and its value is not added to the sum.
        if (values.ContainsKey (key)) {
            return;
        }
        values.Add (key, new Value (value));
        sum += value;
    }

    public void Mul(KeyT key, uint value) {
        if (value != 0u) {
            // Adds a share equal to the current sum times value over 1000, less the sum: with sum
            // 10 and value 1100 the new share is 1.
            Set (key, sum * value / 1000f - sum);
        }
    }

    public void Distribute() {
        if (!values.Any ()) {
            return;
        }
        var tmp = new List<Value> (values.Values);
        // Example: shares 1.6 and 2.7 sum to 4.3, so 5 is needed and the floors give 3; 2.7
        // becomes 3 with its fraction set to 0, then 1.6 becomes 2.
        var i = Mathf.CeilToInt (sum) - Sum ();
        while (0 <= --i) {
            tmp.Sort (Value.Comparison);
            tmp [0].Increment ();
        }
    }

    public int Sum(params KeyT[] keys) {
        return (keys.Any () ? values.Where (v => keys.Contains (v.Key)) : values).Sum (v => v.Value.value);
    }

    public void Clear() {
        values.Clear ();
        sum = 0;
    }
}
