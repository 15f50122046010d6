using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// SortList 에 대하여, 이진 검색을 할 수 있는 기능입니다.
/// </summary>
public static class BinarySearchList
{
    /// <summary>
    /// 정렬된 리스트를 이진 검색하는 함수입니다.
    /// 네이티브 함수인 BinarySearch의 경우, 큰 리스트에서 이진검색하는 것이 너무 느려서 새로 구현했습니다.
    /// </summary>
    /// <typeparam name="T">SortedList<T,T>의 타입</typeparam>
    /// <param name="list">정렬된 리스트.</param>
    /// <param name="value">검색할 값</param>
    /// <param name="index">검색 시작한 인덱스</param>
    /// <param name="length">검색 길이</param>
    /// <param name="comparer">비교자 IComparer<T></param>
    /// <returns>이진검색한 위치</returns>
    public static int BinarySearch<T>(this IList<T> list, T value, int index, int length, IComparer<T> comparer)
    {
        // Every argument check below runs before the comparer is touched, so a null comparer only
        // fails once the loop actually compares.
        if (list == null)
        {
            throw new ArgumentNullException("list");
        }

        // A start index past the end returns the complement of Count, meaning "insert at the end".
        if (index >= list.Count)
        {
            return ~list.Count;
        }

        // A negative index or non-positive length also returns ~Count, so a caller that
        // complements the result gets Count.
        if ((index < 0) || (length <= 0))
        {
            return ~list.Count;
        }

        // The length is clipped so the search stays inside the list. For example, with Count 10,
        // index 7 and length 5, the length becomes 3.
        if (length + index > list.Count)
        {
            length = list.Count - index;
        }

        int lo = index;
        int hi = index + length - 1;
        while (lo <= hi)
        {
            // Adding half the gap to lo keeps the midpoint from overflowing int, which lo + hi
            // could do.
            int i = lo + ((hi - lo) >> 1);
            int order = comparer.Compare(list[i], value);

            if (order == 0)
                return i;
            if (order < 0)
            {
                lo = i + 1;
            }
            else
            {
                hi = i - 1;
            }
        }
        // The result is negative when the value is not found, and ~result is the index of the
        // first element greater than value.
        return ~lo;
    }

    /// <summary>
    /// SortedList<K,V>에서, 키값을 이용하여 Lower~Upper 범위 사이의 데이터를 리스트로 반환합니다.
    /// </summary>
    /// <typeparam name="K">키의 타입</typeparam>
    /// <typeparam name="V">값의 타입</typeparam>
    /// <param name="sortedList">정렬된 SortedList</param>
    /// <param name="lower">찾으려는 key의 하한값</param>
    /// <param name="upper">찾으려는 key의 상한값</param>
    /// <returns>찾은 범위에 해당하는 리스트. 복사됨.</returns>
    public static List<KeyValuePair<K, V>> Range<K, V>(this SortedList<K, V> sortedList, K lower, K upper)
    {
        //대충 이런 순서로 찾음
        //Lower를 이진검색함
        List<KeyValuePair<K, V>> returnList = new List<KeyValuePair<K, V>>();
        // After complementing, lowerPos is the first index whose key is at least lower.
        int lowerPos = BinarySearch<K>(sortedList.Keys, lower, 0, sortedList.Count, sortedList.Comparer);
        if (lowerPos < 0)
            lowerPos = ~lowerPos;

        // Every key is below lower, so the range is empty.
        if (lowerPos >= sortedList.Count)
            return returnList;       

        // The upper bound is searched only from lowerPos onward, since nothing before it can be in
        // range.
        int upperPos = BinarySearch<K>(sortedList.Keys, upper, lowerPos, sortedList.Count-lowerPos, sortedList.Comparer);
        // If upper would be inserted exactly at lowerPos, no key lies between lower and upper.
        if (upperPos < 0 && ~upperPos == lowerPos)
            return returnList;
        // When upper is missing, step back to the last key below it. With keys 10, 20, 30 and
        // upper 25, ~upperPos is 2, so upperPos becomes 1.
        if (upperPos < 0)
            upperPos = ~upperPos - 1;
        if (upperPos >= sortedList.Count)
            upperPos = sortedList.Count - 1;


        for (int i = lowerPos; i <= upperPos; ++i)
        {
            // ElementAt is called once for each index in the range.
            returnList.Add(sortedList.ElementAt(i));
        }
        return returnList;
        

    }

    /// <summary>
    /// SortedList<K,V>에서, 키값을 이용하여 Lower~Upper 범위 사이의 데이터를 '값' 리스트로 반환합니다.
    /// </summary>
    /// <typeparam name="K">키의 타입</typeparam>
    /// <typeparam name="V">값의 타입</typeparam>
    /// <param name="sortedList">정렬된 SortedList</param>
    /// <param name="lower">찾으려는 key의 하한값</param>
    /// <param name="upper">찾으려는 key의 상한값</param>
    /// <returns>찾은 범위에 해당하는 리스트. 복사됨.</returns>
    public static List<V> RangeValue<K, V>(this SortedList<K, V> sortedList, K lower, K upper)
    {
        int lowerPos = BinarySearch<K>(sortedList.Keys, lower, 0, sortedList.Count, sortedList.Comparer);
  
        if (lowerPos < 0)            
            lowerPos = ~lowerPos;

        if (lowerPos >= sortedList.Count)
            return new List<V>();

        int upperPos = BinarySearch<K>(sortedList.Keys, upper, lowerPos, sortedList.Count - lowerPos, sortedList.Comparer);
        if (upperPos < 0 && ~upperPos == lowerPos)
            return new List<V>();
        if (upperPos < 0)
            upperPos = ~upperPos - 1;
        if (upperPos >= sortedList.Count)
            upperPos = sortedList.Count - 1;

        // The capacity is set to the exact number of items that will be copied.
        List<V> returnList = new List<V>(upperPos - lowerPos + 1);
        for (int i = lowerPos; i <= upperPos; ++i)
        {
            returnList.Add(sortedList.Values.ElementAt(i));
        }
        return returnList;
    }
}
