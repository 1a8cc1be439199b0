using System;
using System.Collections.Generic;

///<summary>
/// Enum 유틸리티 클래스.
///</summary>
public static class Enum<T>
{
    ///<summary>
    /// 이넘의 모든 문자열을 배열로 반환한다.
    ///</summary>
    ///<returns>이넘 요소 문자열 배열</returns>
    public static string[] GetNames()
    {
        return Enum.GetNames(typeof(T));
    }

    ///<summary>
    /// 이넘의 값을 문자열로부터 파싱하여 반환한다.
    ///</summary>
    ///<param name="val">파싱할 문자열</param>
    ///<returns>파싱된 이넘값</returns>
    public static T Parse(string val)
    {
        return (T)Enum.Parse(typeof(T), val);
    }

    ///<summary>
    /// 이넘의 값을 문자열로부터 파싱하여 반환한다.
    ///</summary>
    ///<param name="val">파싱할 문자열</param>
    ///<param name="result">파싱된 이넘값</param>
    ///<returns>파싱에 성공하는지 여부</returns>
    public static bool TryParse(string val, out T result)
    {
        bool parsedSuccessfully = false;
        result = default(T);
        try
        {
            // Any parse failure is swallowed, including a null or empty string and names that are
            // not defined.
            result = Enum<T>.Parse(val);
            parsedSuccessfully = true;
        }
        catch
        {
        }
        return parsedSuccessfully;
    }

    ///<summary>
    /// 이넘을 파싱하며 실패시 주어진 기본값을 반환한다.
    ///</summary>
    ///<param name="val">파싱할 문자열</param>
    ///<param name="failsafe">파싱 실패시 반환할 이넘 기본값</param>
    ///<returns>파싱된 이넘값 또는 기본값</returns>
    public static T SafeParse(string val, T failsafe)
    {
        T res = failsafe;
        // On failure TryParse has set res to default(T), so the failsafe is returned explicitly
        // instead.
        return Enum<T>.TryParse(val, out res) ? res : failsafe;
    }

    ///<summary>
    /// 이넘의 모든 값들을 배열로 반환한다.
    ///</summary>
    ///<returns>이넘 값 배열</returns>
    public static IList<T> GetValues()
    {
        var values = new List<T>();
        foreach (var val in Enum.GetValues(typeof(T)))
        {
            values.Add((T)val);
        }
        return values;
    }

    ///<summary>
    /// 주어진 이넘값이 이 이넘 타입에 정의되어 있는지 여부를 반환한다.
    ///</summary>
    ///<param name="val">이넘 값</param>
    ///<returns>정의되어 있는지 여부</returns>
    public static bool IsDefined(object val)
    {
        return Enum.IsDefined(typeof(T), val);
    }

    ///<summary>
    /// 이넘의 하위 숫자 타입을 반환한다.
    ///</summary>
    ///<returns>하위 숫자 Type</returns>
    public static Type GetUnderlyingType()
    {
        return Enum.GetUnderlyingType(typeof(T));
    }

    ///<summary>
    /// 이넘의 정의된 값들의 개수를 반환한다.
    ///</summary>
    public static int Count
    {
        get 
        { 
            // Builds a new list on every read.
            return Enum<T>.GetValues().Count; 
        }
    }

    ///<summary>
    /// 이넘의 정의된 값들을 순회하며 값을 얻어 오기 위한 유틸리티 클래스.
    ///</summary>
    public static class Iterator
    {
        ///<summary>
        /// 다음 값을 반환한다.
        ///</summary>
        ///<param name="val">현재 값</param>
        ///<returns>다음 값</returns>
        public static T GetNext(T val)
        {
            // Values come in the order Enum.GetValues returns them, sorted by underlying value.
            var enumerations = Enum<T>.GetValues();
            int count = enumerations.Count;

            int idx = enumerations.IndexOf(val);

            // Wraps from the last value to the first. For an undefined value IndexOf gives -1, so
            // the result is the first value.
            idx = (idx + count + 1) % count;
            return enumerations[idx];
        }

        ///<summary>
        /// 이전 값을 반환한다.
        ///</summary>
        ///<param name="val">현재 값</param>
        ///<returns>이전 값</returns>
        public static T GetPreview(T val)
        {
            var enumerations = Enum<T>.GetValues();
            int count = enumerations.Count;

            int idx = enumerations.IndexOf(val);

            // Wraps from the first value to the last; adding count keeps the index non-negative,
            // so 0 becomes count-1. For an undefined value (-1) it returns the second-to-last
            // value, or with one value index 0 again; an empty enum divides by zero.
            idx = (idx + count - 1) % count;
            return enumerations[idx];
        }
    }
}
