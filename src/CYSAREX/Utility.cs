/*
 * Small math and scene helpers shared across the game. Extension methods return changed copies of
 * Unity vectors, and IVector2 is an integer 2D vector that converts both ways with Vector2. The
 * static CYSAREX.Utility class holds helpers for parenting objects, NGUI widget alpha and label
 * sizing, rectangle and segment tests, and a 16-bit angle encoding. Most helpers stand alone;
 * ChangeExpandLabel takes its fallback values from the class constants. The only shared mutable
 * state is the StringBuilder that getBuilderInstance hands out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public static class Vector2Extensions
{
    /// <summary>
    /// Mirrors across the x axis by negating y. Vector2 is a struct, so the caller's vector is left
    /// as it was.
    /// </summary>
    public static Vector2 FlipY(this Vector2 v)
    {
        return new Vector2(v.x, -v.y);
    }
}

public static class Vector3Extensions
{
    /// <summary>
    /// Negates only y and keeps x and z. Like the Set methods below, it returns a new vector and
    /// does not change the receiver, so the result must be assigned, e.g. transform.localPosition =
    /// p.SetY(0).
    /// </summary>
    public static Vector3 FlipY(this Vector3 v)
    {
        return new Vector3(v.x, -v.y, v.z);
    }

    public static Vector3 SetX(this Vector3 v, float x)
    {
        return new Vector3(x, v.y, v.z);
    }
    public static Vector3 SetY(this Vector3 v, float y)
    {
        return new Vector3(v.x, y, v.z);
    }
    public static Vector3 SetZ(this Vector3 v, float z)
    {
        return new Vector3(v.x, v.y, z);
    }
}

/// <summary>
/// Integer 2D vector that the inspector can serialize. It converts implicitly both ways with
/// Vector2, so it can be passed straight to Vector2 APIs.
/// </summary>
[System.Serializable]
public struct IVector2
{
    public int x;
    public int y;

    public IVector2(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static IVector2 operator -(IVector2 a)
    {
        return new IVector2(-a.x, -a.y);
    }
    public static IVector2 operator -(IVector2 a, IVector2 b)
    {
        return new IVector2(a.x - b.x, a.y - b.y);
    }
    /// <summary>
    /// Defined through == so the two operators always agree; both compare x and y exactly.
    /// </summary>
    public static bool operator !=(IVector2 lhs, IVector2 rhs)
    {
        return !(lhs == rhs);
    }

    public static IVector2 operator *(int d, IVector2 a)
    {
        return new IVector2(d * a.x, d * a.y);
    }
    /// <summary>
    /// Both scalar orders give the same result. The IVector2 * IVector2 form below multiplies
    /// component by component, e.g. (2,3)*(4,5) = (8,15).
    /// </summary>
    public static IVector2 operator *(IVector2 a, int d)
    {
        return new IVector2(d * a.x, d * a.y);
    }
    public static IVector2 operator *(IVector2 a, IVector2 d)
    {
        return new IVector2(d.x * a.x, d.y * a.y);
    }
    /// <summary>
    /// Integer division truncates toward zero in each component, e.g. (7,-7)/2 = (3,-3). A divisor
    /// of 0 throws DivideByZeroException.
    /// </summary>
    public static IVector2 operator /(IVector2 a, int d)
    {
        return new IVector2(a.x / d, a.y / d);
    }

    public static IVector2 operator +(IVector2 a, IVector2 b)
    {
        return new IVector2(a.x + b.x, a.y + b.y);
    }

    public static bool operator ==(IVector2 lhs, IVector2 rhs)
    {
        return lhs.x == rhs.x && lhs.y == rhs.y;
    }

    public static implicit operator Vector2(IVector2 v)
    {
        return new Vector2(v.x, v.y);
    }

    /// <summary>
    /// The cast truncates toward zero instead of rounding, so (1.7, -1.7) becomes (1, -1). Because
    /// the conversion is implicit, this loss happens with no visible cast at the call site.
    /// </summary>
    public static implicit operator IVector2(Vector2 v)
    {
        return new IVector2((int)v.x, (int)v.y);
    }

    /// <summary>
    /// ベクトルのノルム
    /// </summary>
    public float magnitude
    {
        get
        {
            // x*x + y*y is summed in int before the square root, e.g. (3,4) gives 5.
            return Mathf.Sqrt(x * x + y * y);
        }
    }

    /// <summary>
    /// x と y 要素に単位を設定したベクトル。
    /// </summary>
    public static IVector2 one
    {
        get
        {
            return new IVector2(1, 1);
        }
    }

    /// <summary>
    /// x 要素に単位を設定したベクトル。
    /// </summary>
    public static IVector2 right
    {
        get
        {
            return new IVector2(1, 0);
        }
    }

    /// <summary>
    /// ベクトルのノルムの2乗
    /// </summary>
    public int sqrMagnitude
    {
        get
        {
            // Stays in int arithmetic and skips the square root, e.g. (3,4) gives 25. Very large
            // components can push the sum past the int range.
            return this.x * this.x + this.y * this.y;
        }
    }

    /// <summary>
    /// y 要素に単位を設定したベクトル。
    /// </summary>
    public static IVector2 up
    {
        get
        {
            return new IVector2(0, 1);
        }
    }

    /// <summary>
    /// x と y 要素に 0 を設定したベクトル。
    /// </summary>
    public static IVector2 zero { get { return new IVector2(0, 0); } }

    /// <summary>
    /// Index 0 selects x, and any other value, including negatives or 2, selects y. The index is
    /// not range-checked in either direction.
    /// </summary>
    public int this[int index]
    {
        get
        {
            return index == 0 ? x : y;
        }
        set
        {
            if (index == 0)
            {
                this.x = value;
            }
            else
            {
                this.y = value;
            }
        }
    }

    public override string ToString()
    {
        // Formats through the Vector2 conversion, so the text matches Vector2's own formatting.
        return ((Vector2)this).ToString();
    }

    public string ToString(string format)
    {
        return ((Vector2)this).ToString(format);
    }

    public int axisDistance
    {
        get
        {
            // Manhattan length, the sum of absolute components: (3,-4) gives 7, against a
            // magnitude of 5.
            return Mathf.Abs(this.x) + Mathf.Abs(this.y);
        }
    }
}

namespace CYSAREX
{
    public static class Utility
    {
        /// <summary>
        /// Tolerance in font size units that ChangeExpandLabel uses when it is given a negative
        /// range.
        /// </summary>
        public const int AllowFontSizeRange = 4;
        /// <summary>
        /// Most lines a label may grow to before ChangeExpandLabel caps its height and shrinks the
        /// text instead.
        /// </summary>
        private const int LimitLine = 5;

        /// <summary>
        /// One builder shared by every caller. getBuilderInstance empties it on each call, so a
        /// caller must finish with its text before anything else calls getBuilderInstance.
        /// </summary>
        static System.Text.StringBuilder builder = new System.Text.StringBuilder();
        public static System.Text.StringBuilder getBuilderInstance()
        {
            builder.Length = 0;
            return builder;
        }

        /// <summary>
        /// Moves childObj under parentObj and copies the parent's layer. It then resets local
        /// position, scale and rotation so the child sits exactly on the parent. The parent is set
        /// first so those local values are relative to the new parent. Only the child's own layer
        /// changes; its descendants keep theirs.
        /// </summary>
        public static void SetParentIdentity<T>(T parentObj, T childObj) where T : MonoBehaviour
        {
            childObj.transform.parent = parentObj.transform;
            childObj.gameObject.layer = parentObj.gameObject.layer;
            childObj.transform.localPosition = Vector3.zero;
            childObj.transform.localScale = Vector3.one;
            childObj.transform.localRotation = Quaternion.identity;
        }

        public static void SetParentIdentity(GameObject parentObj, GameObject childObj)
        {
            childObj.transform.parent = parentObj.transform;
            childObj.gameObject.layer = parentObj.gameObject.layer;
            childObj.transform.localPosition = Vector3.zero;
            childObj.transform.localScale = Vector3.one;
            childObj.transform.localRotation = Quaternion.identity;
        }

        public static void SetAlpha2D(GameObject _object, float alpha)
        {
            // GetComponentsInChildren also returns widgets on _object itself. By default it skips
            // inactive objects, so hidden widgets keep their old alpha.
            var t = _object.GetComponentsInChildren<UIWidget>();
            foreach (var item in t)
            {
                item.alpha = alpha;
            }
        }

        /// <summary>
        /// UIスプライ上の位置指定
        /// </summary>
        /// <param name="gobj"></param>
        /// <param name="x"></param>
        public static void AddPosX(MonoBehaviour gobj, float x)
        {
            // localPosition returns a copy, so the change is made on a local and written back.
            // Assigning to the property's x field directly does not compile.
            Vector3 buf = gobj.transform.localPosition;
            buf.x += x;
            gobj.transform.localPosition = buf;
        }

        public static void SetPosZ(MonoBehaviour gobj, float z)
        {
            Vector3 buf = gobj.transform.localPosition;
            buf.z = z;
            gobj.transform.localPosition = buf;
        }

        /// <summary>
        /// Creates an empty GameObject with the given name and returns the T component added to it.
        /// </summary>
        public static T Instantiate<T>(string name) where T : Component
        {
            GameObject go = new GameObject(name);
            return go.AddComponent<T>();
        }
        //--・--・--・--・--・--・--・--・--・--・--・--・--・--・--・
        // ガベージコレクトが走る !!! d(`・ω・´)
        //--・--・--・--・--・--・--・--・--・--・--・--・--・--・--・
        public static void SafeRelease(ref GameObject gobj)
        {
            // A null input does nothing. Destroy takes effect at the end of the frame, but the ref
            // parameter lets the caller's variable be set to null at once.
            if (gobj != null)
            {
                GameObject.Destroy(gobj);
                gobj = null;
                Resources.UnloadUnusedAssets();
            }
        }

        public static void ClearDictionary<Key0, Key1, Value1>(ref Dictionary<Key0, Dictionary<Key1, Value1>> dictionary)
        {
            // The inner dictionaries are emptied first, so any code still holding one of them sees
            // it empty and not just detached.
            foreach (var item1 in dictionary.Values)
            {
                item1.Clear();
            }
            dictionary.Clear();
        }

        /// <summary>
        /// 前引数のRectの中に後引数のPointがあるかどうか
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool CheckInRect(Rect rect, Vector2 point)
        {
            // Edges are inclusive, so a point exactly on x or x+width counts as inside. A rect
            // with negative width or height contains no point, because its two bounds cross.
            if (point.x < rect.x || rect.x + rect.width < point.x)
            {
                return false;
            }
            if (point.y < rect.y || rect.y + rect.height < point.y)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 線分同士が衝突しているか調べる
        /// </summary>
        /// <returns><c>true</c>, if collision segment segment was checked, <c>false</c> otherwise.</returns>
        /// <param name="p0_0">線分A開始点</param>
        /// <param name="p0_1">線分A終了点</param>
        /// <param name="p1_0">線分B開始点</param>
        /// <param name="p1_1">線分B終了点</param>
        public static bool CheckCollisionSegmentSegment(Vector2 p0_0, Vector2 p0_1, Vector2 p1_0, Vector2 p1_1, ref Vector2 hit)
        {
            // Solves p0_0 + d0*v0 = p1_0 + d1*v1 with 2D cross products. d0div is the cross
            // product of the two directions. It is 0 when the segments are parallel or collinear,
            // or when one has zero length, and that case reports no hit even if the segments
            // overlap.
            Vector2 v0 = p0_1 - p0_0;
            Vector2 v1 = p1_1 - p1_0;
            var d0div = v0.x * v1.y - v0.y * v1.x;
            if (d0div == 0)
            {
                return false;
            }

            Vector3 v2 = (Vector3)(p0_0 - p1_0);
            // d0 is the fraction along segment A and d1 the fraction along B. Both must lie in
            // [0,1], endpoints included. Example: A from (0,0) to (2,2) and B from (0,2) to (2,0)
            // give d0div = -8, d0 = 0.5, d1 = 0.5 and hit = (1,1).
            var d0 = (v2.y * v1.x - v2.x * v1.y) / d0div;
            if (d0 < 0 || 1 < d0)
            {
                return false;
            }

            var d1 = (v2.y * v0.x - v2.x * v0.y) / d0div;
            if (d1 < 0 || 1 < d1)
            {
                return false;
            }
            // hit is written only on the true path; every false return leaves the caller's value
            // unchanged.
            hit.x = p0_0.x + d0 * v0.x;
            hit.y = p0_0.y + d0 * v0.y;
            return true;
        }

        /// <summary>
        /// 角度をHex変換
        /// </summary>
        /// <param name="degree"></param>
        /// <returns></returns>
        public static int ConvDegToHex(float degree)
        {
            // Maps a full turn onto 16 bits, with 360 degrees equal to 65536 units, so 90 gives
            // 16384. The cast truncates toward zero before the mask wraps the value, so 360 gives
            // 0 and -90 gives 49152.
            return ((int)(degree * 65536.0f / 360.0f)) & 0xFFFF;
        }

        public static float ConvHexToDeg(int hex)
        {
            // Inverse of ConvDegToHex. Only the low 16 bits are used, so the result lies in [0,
            // 360), e.g. 16384 gives 90.
            return (hex & 0xFFFF) * 360.0f / 65536.0f;
        }

        public static bool isRectCollision(ref Rect r1, ref Rect r2)
        {
            // Only a strict gap returns false, so rects whose edges just touch count as colliding.
            if (r1.xMax < r2.xMin)
                return false;
            if (r2.xMax < r1.xMin)
                return false;
            if (r1.yMax < r2.yMin)
                return false;
            if (r2.yMax < r1.yMin)
                return false;
            return true;
        }

        /// <summary>
        /// 指定したアクティブ状態と現在のアクティブ状態に差異がある場合のみ切り替える
        /// </summary>
        /// <returns>切り替えたらtrue</returns>
        public static bool SafeSetActive(GameObject go, bool isActive)
        {
            // XOR is true only when activeSelf differs from the request, so SetActive and its
            // enable or disable callbacks run only on a real change.
            if (go.activeSelf ^ isActive)
            {
                go.SetActive(isActive);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 1行以上の場合Labelを拡大する
        /// </summary>
        /// <param name="label"></param>
        /// <param name="allowSizeRange">文字サイズをどこまで許容するか</param>
        /// <returns>拡大したらtrueが返ってくる</returns>
        public static bool ChangeExpandLabel(UILabel label, int allowSizeRange = 4)
        {
            // A negative value falls back to AllowFontSizeRange, which the parameter default
            // already equals.
            if (allowSizeRange < 0)
            {
                allowSizeRange = AllowFontSizeRange;
            }
            const int limitLineNumber = LimitLine;
            int lineCount = 1;

            var str = label.text;
            // Counts newline characters. Because lineCount is 1, this branch needs two or more
            // newlines, i.e. text of three or more lines. Such text gets its full height and is
            // then capped at LimitLine lines.
            if (lineCount < str.Where(_ => _ == '\n').Count())
            {
                label.overflowMethod = UILabel.Overflow.ResizeHeight;
                label.ProcessText();
                // Height divided by the line pitch (fontSize + spacingY) gives the line count.
                // Example: pitch 30 and height 180 give 6, which is above 5, so the height becomes
                // 150 and the text shrinks to fit.
                if ((label.height / (label.fontSize + label.spacingY)) > limitLineNumber)
                {
                    label.overflowMethod = UILabel.Overflow.ShrinkContent;
                    label.height = (label.fontSize + label.spacingY) * limitLineNumber;
                    label.ProcessText();
                }
                DebugLabelOutPut(label);
                return true;
            }

            // リミット行以内だったら文字数で判定を続ける
            label.overflowMethod = UILabel.Overflow.ShrinkContent;
            // Fits the text into one line's height and lets the label shrink it. The shrunken size
            // is then compared with the declared size.
            label.height = (label.fontSize + label.spacingY) * lineCount;
            label.ProcessText();

            var defSize = label.fontSize;
            var finalSize = label.finalFontSize;
            // The single line is kept if shrinking cost at most allowSizeRange. With fontSize 30
            // and range 4, a finalFontSize of 26 returns false here, while 25 goes on to wrap.
            if (defSize - allowSizeRange <= finalSize)
            {
                DebugLabelOutPut(label);
                return false;
            }

            // Shrinking would go too far, so the label grows in height and wraps instead. The
            // result is true only if wrapping produced more than one line. More than LimitLine
            // lines are again capped with shrinking.
            label.overflowMethod = UILabel.Overflow.ResizeHeight;
            label.ProcessText();
            var currentLineCount = label.height / (label.fontSize + label.spacingY);
            var isExpand = lineCount < currentLineCount;
            if (currentLineCount > limitLineNumber)
            {
                label.overflowMethod = UILabel.Overflow.ShrinkContent;
                label.height = (label.fontSize + label.spacingY) * limitLineNumber;
            }
            DebugLabelOutPut(label);

            return isExpand;
        }

        private static void DebugLabelOutPut(UILabel label)
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("text : \n");
            builder.Append(label.text);

            builder = new System.Text.StringBuilder();
            builder.Append("fontSize : ");
            builder.Append(label.fontSize);
            builder.Append("  ||  FinalFontSize : ");
            builder.Append(label.finalFontSize);
            builder.Append("  ||  OverFlowMethod : ");
            builder.Append(label.overflowMethod);
        }
    }
}
