/*
 * Narrows a text group to one result type ResultT: the group claims a result, or a requested
 * result type, only when it fits ResultT.
 */
using System;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    /// <summary>
    /// 測定結果テキストグループ
    /// </summary>
    /// <typeparam name="T">測定結果テキスト</typeparam>
    /// <typeparam name="ResultT">測定結果</typeparam>
    internal abstract class MeasurementResultTextGroup<T, ResultT> : MeasurementResultTextGroup<T>
        where T : IMeasurementResultText, new()
        where ResultT : IMeasurementResult
    {
        /// <summary>
        /// 指定された測定値で測定。このオブジェクトが生成するか。
        /// </summary>
        /// <param name="resultType">測定値タイプ</param>
        /// <returns>指定された測定値で測定。このオブジェクトが生成するならtrue</returns>
        public override bool IsMember(Type resultType)
        {
            // 同じ型かどうか
            // 継承しているかどうか
            // インターフェースの場合
            if (resultType.Equals(typeof(ResultT))
                || typeof(ResultT).IsSubclassOf(resultType)
                || (resultType.IsInterface && typeof(ResultT).GetInterface(resultType.FullName) != null))
            {
                // True when resultType is ResultT itself, a base class of ResultT, or an interface
                // that ResultT implements, matched by full name. A base type of ResultT matches,
                // but a type derived from ResultT does not.
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定された測定値で測定。このオブジェクトが生成するか。
        /// </summary>
        /// <param name="result">測定値</param>
        /// <returns>指定された測定値で測定。このオブジェクトが生成するならtrue</returns>
        public override bool IsMember(IMeasurementResult result)
        {
            // This is a runtime check on the instance, so results of any type derived from ResultT
            // are also claimed.
            return result is ResultT;
        }
    }
}
