/*
 * Finds closed regions in a set of line pieces and turns them into point loops. Each of the three
 * GetAreaList overloads (generic ILine, LineOpen and plain point lists) registers every piece in
 * both directions in a map from start point to pieces. Loop then repeatedly takes the first unused
 * directed piece, and LoopOne extends a chain from it. At each joint it picks the outgoing piece
 * with the smallest GeometryHelper.AngleFromTo value and backs out of dead ends, until the newest
 * piece ends where an earlier piece starts. Reversed copies in each region are swapped back for
 * the caller's pieces, and regions with the same pieces are collapsed to one. ToPolygon chains one
 * region into a single point list, and GetCustomOutAreaList uses it to drop regions that
 * GeometryHelper.CheckInPolygon reports against another region.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 获取闭合图形，并获取有效选中区域
/// </summary>
public class CloseAreaHelper
{
    /// <summary>
    /// Tolerance passed to every GeometryHelper.CheckEqual point comparison in the LineOpen and
    /// point-list paths, and to GeometryHelper.CheckInPolygon; the generic ILine path does not use
    /// it and matches points through PointToKey instead.
    /// </summary>
    private const float _errorValue = 1f;

    /// <summary>
    /// 根据点获取key
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
	private static string PointToKey(Vector2 point)
    {
        // Snaps both coordinates to the nearest integer, so points join only when they round to
        // the same cell: (2.4, 7.6) and (1.6, 8.3) both give "2_8", while (2.4, 7.6) and (2.6,
        // 7.6) give "2_8" and "3_8" although they are only 0.2 apart.
        return Mathf.RoundToInt(point.x) + "_" + Mathf.RoundToInt(point.y);
    }

    public interface ILine
    {
        //  获取线段起点
        Vector2 GetStart();
        //  获取线端终点
        Vector2 GetEnd();
        //  获取线段路径
        List<Vector2> GetPaths();
        //  检查是否线段相等
        bool CheckEqual(ILine l);
        //  反转线段
        ILine Reverse();
    }

    #region - ILine -

    /// <summary>
    /// 根据起点添加
    /// </summary>
    /// <param name="_line"></param>
    /// <param name="_lineMap"></param>
    private static void AddMapByStart<T>(T _line,ref Dictionary<string,List<T>> _lineMap) where T : ILine
    {
        if (_line == null) { return; }

        // Bucketed by the rounded start point, so GetNextLine can find every piece leaving a joint
        // from the rounded last point of the current piece; a piece and another piece's reverse
        // can share one bucket.
        string key = PointToKey(_line.GetStart());

        if (_lineMap.ContainsKey(key))
        {
            _lineMap[key].Add(_line);
        }
        else
        {
            _lineMap.Add(key, new List<T>() { _line });
        }
    }

    private static void RemoveMapByStart<T>(T _line, ref Dictionary<string, List<T>> _lineMap) where T : ILine
    {
        if (_line == null) { return; }

        // Only the bucket of this piece's own start key is touched; once removed, the piece is no
        // longer offered to any chain arriving at that joint.
        string key = PointToKey(_line.GetStart());

        if (_lineMap.ContainsKey(key))
        {
            if (_lineMap[key].Contains(_line))
            {
                _lineMap[key].Remove(_line);
            }
        }
    }

    /// <summary>
    /// 根据key查找
    /// </summary>
    /// <param name="key"></param>
    /// <param name="_lineMap"></param>
    /// <returns></returns>
    private static List<T> FindListByKey<T>(string key,Dictionary<string, List<T>> _lineMap) where T : ILine
    {
        // Returns the bucket list stored in the map itself, so removals made later through
        // RemoveMapByStart show up in it.
        if (_lineMap == null) { return null; }

        if (_lineMap.ContainsKey(key)) 
        {
            return _lineMap[key];
        }
        return null;
    }

    /// <summary>
    /// 获取下一个匹配的线段
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="_listLines"></param>
    /// <returns></returns>
    private static T GetNextLine<T>(T cur, Dictionary<string, List<T>> _lineMap, ref List<T> _listLines) where T : ILine
    {
        if (cur == null) { return default(T); }
        List<Vector2> path = cur.GetPaths();

        if (path.Count < 2) { return default(T); }

        // The joint is the rounded last point of the current piece's path, and candidates are the
        // pieces whose start rounds to the same key.
        string key = PointToKey(path[path.Count - 1]);

        // Points back from the joint along the current piece's final segment; each candidate's
        // first segment leaving the joint is measured against it.
        Vector2 curDir = path[path.Count - 2] - path[path.Count - 1];

        var list = FindListByKey(key, _lineMap);

        if (list == null || list.Count == 0) { return default(T); }

        T rs;
        rs = default(T);
        // Starts at 360, so a candidate is taken only if its AngleFromTo result is below 360;
        // because the comparison is strict, ties keep the earliest candidate in the bucket.
        float f_rs = 360;

        for (int i = 0; i < list.Count; i++)
        {
            var line = list[i];
            if (line == null) { continue; }
            // Skips candidates that CheckEqual reports equal to the current piece, so the walk
            // does not continue onto that same piece.
            if (line.CheckEqual(cur)) { continue; }
            // Only pieces still in the unused list qualify, which leaves out dead ends pruned by
            // LoopOne and pieces already spent by earlier Loop passes.
            if (!_listLines.Contains(line)) { continue; }
            List<Vector2> tPath = line.GetPaths();
            if (tPath.Count < 2) { continue; }
            Vector2 tDir = tPath[1] - tPath[0];

            //  计算两向量夹角
            float degree = GeometryHelper.AngleFromTo(tDir, curDir);

            // Taking the minimum of the same measure at every joint keeps the turning rule
            // identical along the whole walk.
            if (degree < f_rs)
            {
                f_rs = degree;
                rs = line;
            }
        }
        return rs;
    }

    /// <summary>
    /// 找一条线路
    /// </summary>
    /// <param name="_lineMap"></param>
    /// <param name="last"></param>
    /// <param name="_listLines"></param>
    /// <param name="one"></param>
    /// <returns></returns>
    private static bool LoopOne<T>(ref Dictionary<string, List<T>> _lineMap, ref  List<List<T>> last, ref List<T> _listLines, ref List<T> one) where T : ILine
    {
        // Extends the chain by one piece per call and recurses. It returns true with one trimmed
        // to just the loop, or false once every piece has been backed out and one is empty.
        if (one.Count == 0) { return false; }

        // Only the newest piece is extended; earlier pieces stay fixed unless backtracking removes
        // the pieces after them.
        T cur = one[one.Count - 1];
        if (cur != null)
        {
            T next = GetNextLine<T>(cur, _lineMap, ref _listLines);
            if (next == null)
            {
                // Dead end: the piece leaves the chain, the unused list and the map together, so
                // when the walk retries from the previous piece it cannot be picked again.
                one.Remove(cur);
                _listLines.Remove(cur);
                RemoveMapByStart(cur, ref _lineMap);

                if (one.Count == 0)    //  没有下一个可以选择的线段
                {
                    return false;
                }
                else                     //  退化一个线段
                {
                    // The retry starts from the piece that led here, which now has one candidate
                    // fewer.
                    return LoopOne<T>(ref _lineMap, ref last, ref _listLines, ref one);
                }
            }
            else
            {
                one.Add(next);
                if (one.Count >= 2)             //  找到闭合结构
                {
                    T cur_n = one[one.Count - 1];
                    
                    // Looks for an earlier piece whose start rounds to the same key as the new
                    // piece's end; a match means the chain from that piece onward is closed.
                    for (int t = 0; t < one.Count - 1; t++)
                    {
                        if (PointToKey(one[t].GetStart()) == PointToKey(cur_n.GetEnd()))
                        {
                            // Drops the t lead-in pieces that precede the loop. Example: with one
                            // = [L0, L1, L2] and a new L3 ending where L1 starts, t is 1, L0 is
                            // removed and one becomes [L1, L2, L3].
                            for (int t1 = 0; t1 < t; t1++)
                            {
                                one.RemoveAt(0);
                            }

                            return true;
                        }
                    }
                }
                // No closure yet, so the walk continues from the piece just added.
                return LoopOne(ref _lineMap, ref last, ref _listLines, ref one);
            }
        }
        
        return false;
    }

    private static void Loop<T>(ref Dictionary<string, List<T>> _lineMap, ref List<List<T>> last, ref List<T> _listLines) where T : ILine
    {
        // Runs one LoopOne attempt per call, seeded from the front of the unused list, and
        // recurses until that list is empty; found loops are appended to last in the order they
        // are found.
        if (_listLines.Count == 0){ return; }

        T t = _listLines[0];
        if (t == null)
        {
            // Null entries are dropped so they never seed a chain.
            _listLines.RemoveAt(0);
            Loop<T>(ref _lineMap, ref last, ref _listLines);
            return;
        }

        List<T> one = new List<T>() { (T)t };
        //  一条闭合线路
        if (LoopOne(ref _lineMap, ref last, ref _listLines, ref one))
        {
            last.Add(one);
        }

        // Pieces left in one are taken out of the unused list, so no two regions share the same
        // directed piece. Its reverse stays available, which lets the region on the other side be
        // traced later. After a failed attempt one is empty and nothing is removed here.
        for (int i = 0; i < one.Count; i++)
        {
            if (_listLines.Contains(one[i]))
            {
                _listLines.Remove(one[i]);
            }
        }
        Loop(ref _lineMap, ref last, ref _listLines);
    }

    /// <summary>
    /// 将结果中的线段替换为原始线段
    /// </summary>
    /// <param name="last"></param>
    /// <param name="oldprts"></param>
    private static void FindOldLinePrt<T>(ref List<List<T>> last, List<T> oldprts) where T : ILine
    {
        // Entries that are already caller pieces stay as they are. Any other entry, a reversed
        // copy made in GetAreaList, is replaced by the first caller piece CheckEqual matches, and
        // is left unchanged if none matches.
        for (int i = 0; i < last.Count; i++)
        {
            for (int i1 = 0; i1 < last[i].Count; i1++)
            {
                T line = last[i][i1];
                if (line == null) { continue; }

                if (!oldprts.Contains(line))
                {
                    for (int t = 0; t < oldprts.Count; t++)
                    {
                        T tPart = oldprts[t];
                        if (tPart == null) { continue; }

                        if (line.CheckEqual(tPart))
                        {
                            last[i][i1] = tPart;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 去掉重复
    /// </summary>
    /// <param name="last"></param>
    private static void TakeRepeat<T>(ref List<List<T>> last) where T : ILine
    {
        // Keeps the first of each group of regions with the same pieces; i1 steps back after a
        // removal so the item shifted into its slot is still compared. Example: [A, B, A2], where
        // A2 holds A's pieces, becomes [A, B].
        for (int i = 0; i < last.Count; i++)
        {
            for (int i1 = i; i1 < last.Count; i1++)
            {
                if (i != i1)
                {
                    if (CheckEqual(last[i], last[i1]))
                    {
                        last.RemoveAt(i1);
                        i1--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 检查两列表相等
    /// </summary>
    /// <param name="list1"></param>
    /// <param name="list2"></param>
    /// <returns></returns>
    private static bool CheckEqual<T>(List<T> list1, List<T> list2) where T : ILine
    {
        // Two-way containment ignores order and repeats: [a, b, b] and [b, a] count as equal.
        // Membership uses the default equality of T.
        for (int i = 0; i < list1.Count; i++)
        {
            if (!list2.Contains(list1[i]))
            {
                return false;
            }
        }
        for (int i = 0; i < list2.Count; i++)
        {
            if (!list1.Contains(list2[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 获取包含区域列表
    /// </summary>
    /// <returns></returns>
    public static List<List<T>> GetAreaList<T>(List<T> lines) where T : ILine
    {
        // Each input piece and its reverse are both registered, so every edge can be walked in
        // either direction and can bound two regions, one per direction.
        Dictionary<string, List<T>> _lineMap = new Dictionary<string, List<T>>();

        List<T> _listLines = new List<T>();

        for (int i = 0; i < lines.Count; i++)
        {
            T t = lines[i];
            if (t == null) { continue; }
             
            // The cast needs Reverse to return an object of type T, or it throws; null input
            // entries have already been skipped at this point.
            T t1 = (T)t.Reverse();

            AddMapByStart<T>(t, ref _lineMap);
            AddMapByStart(t1, ref _lineMap);
            _listLines.Add(t);
            _listLines.Add(t1);
        }

        List<List<T>> rs = new List<List<T>>();

        Loop(ref _lineMap, ref rs, ref _listLines);

        // This runs before TakeRepeat so that a loop traced once in each direction maps back to
        // the same caller pieces, and TakeRepeat can then remove the second copy.
        FindOldLinePrt(ref rs, lines);

        TakeRepeat(ref rs);

        return rs;
    }
    #endregion

    #region - LineOpen -

    /// <summary>
    /// 根据起点添加
    /// </summary>
    /// <param name="_line"></param>
    /// <param name="_lineMap"></param>
    private static void AddMapByStart(LineOpen _line,ref Dictionary<Vector2,List<LineOpen>> _lineMap)
    {
        // Joins this piece to the first existing key within _errorValue of its first path point;
        // that point becomes a new key only when no key is close enough. The map is scanned
        // linearly, so each insert costs one CheckEqual per existing key.
        if (_line == null) { return; }


        List<Vector2> path = _line.GetPaths();
        // Pieces with fewer than two points cannot be walked and are not registered.
        if(path.Count < 2) { return; }


        bool isEqual = false;
        foreach (var item in _lineMap)
        {
            if (GeometryHelper.CheckEqual(item.Key, path[0],_errorValue))
            {
                isEqual = true;
                _lineMap[item.Key].Add(_line);
                break;
            }
        }


        if (!isEqual)
        {
            List<LineOpen> list = new List<LineOpen>() { _line };
            _lineMap.Add(path[0], list);
        }
    }

    private static void RemoveMapByStart(LineOpen _line, ref Dictionary<Vector2, List<LineOpen>> _lineMap)
    {
        // Finds the bucket with the same first-match tolerance scan AddMapByStart uses and removes
        // the piece only from it; the scan stops at the first close key even if the piece is not
        // in that bucket.
        if (_line == null) { return; }
        List<Vector2> path = _line.GetPaths();
        if (path.Count < 2) { return; }

        foreach (var item in _lineMap)
        {
            if (GeometryHelper.CheckEqual(item.Key, path[0], _errorValue))
            {
                if (_lineMap[item.Key].Contains(_line))
                {
                    _lineMap[item.Key].Remove(_line);
                }
                break;
            }
        }
    }

    /// <summary>
    /// 根据key查找
    /// </summary>
    /// <param name="key"></param>
    /// <param name="_lineMap"></param>
    /// <returns></returns>
    private static List<LineOpen> FindListByKey(Vector2 key,Dictionary<Vector2,List<LineOpen>> _lineMap)
    {
        // Returns the bucket of the first key within _errorValue of the point, or null when no key
        // is close.
        foreach (var item in _lineMap)
        {
            if (GeometryHelper.CheckEqual(item.Key, key, _errorValue))
            {
                return item.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取下一个匹配的线段
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="_listLines"></param>
    /// <returns></returns>
    private static LineOpen GetNextLine(LineOpen cur, Dictionary<Vector2, List<LineOpen>> _lineMap, ref List<LineOpen> _listLines)
    {
        // Chooses the next piece the same way as the generic GetNextLine, but joints are matched
        // by tolerance instead of rounded keys.
        if (cur == null) { return null; }
        List<Vector2> path = cur.GetPaths();

        if (path.Count < 2) { return null; }

        var endkey = path[path.Count - 1];
        Vector2 curDir = path[path.Count - 2] - path[path.Count - 1];

        var list = FindListByKey(endkey, _lineMap);

        if (list == null || list.Count == 0) { return null; }

        LineOpen rs = null;
        
        float f_rs = 360;

        for (int i = 0; i < list.Count; i++)
        {
            LineOpen line = list[i];
            if (line == null) { continue; }
            // Excludes candidates that CheckEqual treats as the current piece within _errorValue.
            if (line.CheckEqual(cur,_errorValue)) { continue; }
            if (!_listLines.Contains(line)) { continue; }
            List<Vector2> tPath = line.GetPaths();
            if (tPath.Count < 2) { continue; }
            Vector2 tDir = tPath[1] - tPath[0];

            //  计算两向量夹角
            float degree = GeometryHelper.AngleFromTo(tDir, curDir);

            if (degree < f_rs)
            {
                f_rs = degree;
                rs = line;
            }
        }
        return rs;
    }

    /// <summary>
    /// 找一条线路
    /// </summary>
    /// <param name="_lineMap"></param>
    /// <param name="last"></param>
    /// <param name="_listLines"></param>
    /// <param name="one"></param>
    /// <returns></returns>
    private static bool LoopOne(ref Dictionary<Vector2,List<LineOpen>> _lineMap, ref  List<List<LineOpen>> last, ref List<LineOpen> _listLines, ref List<LineOpen> one)
    {
        // Walks the chain like the generic LoopOne; closure compares the start field of an earlier
        // piece with the end field of the new piece under _errorValue.
        if (one.Count == 0) { return false; }

        LineOpen cur = one[one.Count - 1];
        if (cur != null)
        {
            LineOpen next = GetNextLine(cur, _lineMap, ref _listLines);
            if (next == null)
            {
                // The dead end is removed from the chain, the unused list and the map together, so
                // the retry from the previous piece cannot pick it again.
                one.Remove(cur);
                _listLines.Remove(cur);
                RemoveMapByStart(cur, ref _lineMap);

                if (one.Count == 0)    //  没有下一个可以选择的线段
                {
                    return false;
                }
                else                     //  退化一个线段
                {
                    return LoopOne(ref _lineMap, ref last, ref _listLines, ref one);
                }
            }
            else
            {
                one.Add(next);
                if (one.Count >= 2)             //  找到闭合结构
                {
                    LineOpen cur_n = one[one.Count - 1];

                    for (int t = 0; t < one.Count - 1; t++)
                    {
                        if (GeometryHelper.CheckEqual(one[t].start, cur_n.end, _errorValue))
                        {
                            for (int t1 = 0; t1 < t; t1++)
                            {
                                // Trims the lead-in pieces before the loop's first piece.
                                one.RemoveAt(0);
                            }

                            return true;
                        }
                    }
                }
                return LoopOne(ref _lineMap, ref last, ref _listLines, ref one);
            }
        }
        
        return false;
    }

    /// <summary>
    /// Drives the search like the generic Loop: seed from the front of the unused list, keep the
    /// chain if LoopOne closes it, then spend its pieces.
    /// </summary>
    private static void Loop(ref Dictionary<Vector2,List<LineOpen>> _lineMap, ref List<List<LineOpen>> last, ref List<LineOpen> _listLines)
    {
        if (_listLines.Count == 0){ return; }

        LineOpen t = _listLines[0];
        if (t == null)
        {
            _listLines.RemoveAt(0);
            Loop(ref _lineMap, ref last, ref _listLines);
            return;
        }

        List<LineOpen> one = new List<LineOpen>() { t };
        //  一条闭合线路
        if (LoopOne(ref _lineMap, ref last, ref _listLines, ref one))
        {
            last.Add(one);
        }

        // Spending the loop's directed pieces keeps them out of later regions, while their
        // reverses stay usable.
        for (int i = 0; i < one.Count; i++)
        {
            if (_listLines.Contains(one[i]))
            {
                _listLines.Remove(one[i]);
            }
        }
        Loop(ref _lineMap, ref last, ref _listLines);
    }

    /// <summary>
    /// 将结果中的线段替换为原始线段
    /// </summary>
    /// <param name="last"></param>
    /// <param name="oldprts"></param>
    private static void FindOldLinePrt(ref List<List<LineOpen>> last, List<LineOpen> oldprts)
    {
        // Replaces each entry that is not a caller piece with the first caller piece CheckEqual
        // matches within _errorValue.
        for (int i = 0; i < last.Count; i++)
        {
            for (int i1 = 0; i1 < last[i].Count; i1++)
            {
                LineOpen line = last[i][i1];
                if (line == null) { continue; }
                if (!oldprts.Contains(line))
                {
                    for (int t = 0; t < oldprts.Count; t++)
                    {
                        LineOpen linePart = oldprts[t];
                        if (linePart == null) { continue; }
                        if (line.CheckEqual(linePart,_errorValue))
                        {
                            last[i][i1] = linePart;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 去掉重复
    /// </summary>
    /// <param name="last"></param>
    private static void TakeRepeat(ref List<List<LineOpen>> last)
    {
        // Region equality here is decided by GeometryHelper.CheckEqual on the two piece lists; the
        // first region is kept and later matches are removed.
        for (int i = 0; i < last.Count; i++)
        {
            for (int i1 = i; i1 < last.Count; i1++)
            {
                if (i != i1)
                {
                    if (GeometryHelper.CheckEqual(last[i], last[i1]))
                    {
                        last.RemoveAt(i1);
                        i1--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取包含区域列表
    /// </summary>
    /// <returns></returns>
    public static List<List<LineOpen>> GetAreaList(List<LineOpen> lines)
    {
        // Keys are exact Vector2 first points, but every lookup is a tolerance scan over them.
        Dictionary<Vector2, List<LineOpen>> _lineMap = new Dictionary<Vector2, List<LineOpen>>();

        List<LineOpen> _listLines = new List<LineOpen>();

        for (int i = 0; i < lines.Count; i++)
        {
            LineOpen line = lines[i];
            if (line == null) { continue; }
             
            LineOpen reverseLine = line.Reverse();

            // Both directions are registered so each edge can bound a region on either side.
            AddMapByStart(line, ref _lineMap);
            AddMapByStart(reverseLine, ref _lineMap);
            _listLines.Add(line);
            _listLines.Add(reverseLine);
        }

        List<List<LineOpen>> rs = new List<List<LineOpen>>();

        Loop(ref _lineMap, ref rs, ref _listLines);

        // Mapping back to caller pieces comes before TakeRepeat so that loops traced in opposite
        // directions compare as equal.
        FindOldLinePrt(ref rs, lines);

        TakeRepeat(ref rs);

        return rs;
    }
    #endregion






    #region --

    #region - List<Vector2> 自闭合区域检测 -

    /// <summary>
    /// 根据起点添加
    /// </summary>
    /// <param name="_line"></param>
    /// <param name="_lineMap"></param>
    private static void AddMapByStart(List<Vector2> _line, ref Dictionary<Vector2, List<List<Vector2>>> _lineMap)
    {
        if (_line == null) { return; }

        List<Vector2> path = _line;
        if (path.Count < 2) { return; }

        bool isEqual = false;
        foreach (var item in _lineMap)
        {
            if (GeometryHelper.CheckEqual(item.Key, path[0], _errorValue))
            {
                isEqual = true;
                _lineMap[item.Key].Add(_line);
                break;
            }
        }


        if (!isEqual)
        {
            List<List<Vector2>> list = new List<List<Vector2>>() { _line };
            _lineMap.Add(path[0], list);
        }
    }

    /// <summary>
    /// 根据图形 匹配图形区域
    /// </summary>
    /// <returns>所有闭合区域</returns>
    public static List<List<List<Vector2>>> GetAreaList(List<List<Vector2>> lines)
    {
        #region - 数据结构说明 -

        //  当前程序段  所有线路
        Dictionary<Vector2, List<List<Vector2>>> _lineMap = new Dictionary<Vector2, List<List<Vector2>>>();

        //  当前程序段  所有线路
        List<List<Vector2>> _listLines = new List<List<Vector2>>();
        

        //  出错情况  一条线路 对 逆线路
        Dictionary<List<Vector2>, List<Vector2>> dic_reverse_line = new Dictionary<List<Vector2>, List<Vector2>>();
  
        #endregion

        #region - 对传入数据初始化 -

        // For each caller list a reversed copy is built and recorded in dic_reverse_line against
        // its original; both lists are then registered in the map and marked unused.
        for (int i = 0; i < lines.Count; i++)
        {
            List<Vector2> line = lines[i];
            if (line == null) { continue; }

            //  生成逆线路
            List<Vector2> reverseLine = new List<Vector2>();
            reverseLine.AddRange(line);
            // List.Reverse reverses in place, which is why the points are first copied into a new
            // list; the caller's line keeps its order.
            reverseLine.Reverse();

            // Keyed by the copy's identity, because List does not override Equals; each fresh copy
            // is a distinct key, and lookups succeed only for that exact instance.
            dic_reverse_line.Add(reverseLine, line);

            //  添加 <起点， 线段> 键值对 方便检索
            AddMapByStart(line, ref _lineMap);
            AddMapByStart(reverseLine, ref _lineMap);

            //  保存所有线段
            _listLines.Add(line);
            _listLines.Add(reverseLine);
        }

        #endregion

       


        #region - 检测闭合图形 - 

        //  闭合图形链表
        List<List<List<Vector2>>> rs = new List<List<List<Vector2>>>();

        //  根据所有线段 得到闭合区域
        Loop(ref _lineMap, ref rs, ref _listLines, dic_reverse_line);

        #endregion

        // Reversed copies are swapped for their originals before TakeRepeat, so a loop found once
        // per direction reduces to the same original lists and only the first is kept.
        FindOldLinePrt(ref rs, lines, dic_reverse_line);

        TakeRepeat(ref rs);

        // Each region holds the caller's own lists, and a list may point against the walk
        // direction; ToPolygon handles this by matching either end.
        return rs;
    }



    /// <summary>
    /// 寻找闭合图形用的 找下一条线段
    /// </summary>
    /// <param name="cur"></param>
    /// <param name="_lineMap"></param>
    /// <param name="_listLines"></param>
    /// <returns></returns>
    private static List<Vector2> GetNextLine(List<Vector2> cur, Dictionary<Vector2, List<List<Vector2>>> _lineMap, ref List<List<Vector2>> _listLines, Dictionary<List<Vector2>, List<Vector2>> dic_reverse_line)
    {
        if (cur == null) { return null; }
        List<Vector2> path = cur;

        if (path.Count < 2) { return null; }

        // The joint is the current list's last point, matched by tolerance against the bucket
        // keys.
        var endKey = path[path.Count - 1];

        Vector2 curDir = path[path.Count - 2] - path[path.Count - 1];

        var list = FindListByKey(endKey, _lineMap);

        if (list == null || list.Count == 0) { return null; }

        List<Vector2> rs = null;

        float f_rs = 360;

        for (int i = 0; i < list.Count; i++)
        {
            List<Vector2> line = list[i];
            if (line == null) { continue; }

            #region - 是否 出现 一条线段对应逆线段 -

            // fkk marks a candidate that is the reverse of the current list, in either pairing
            // recorded in dic_reverse_line, so the walk cannot step straight back along the same
            // edge.
            bool fkk = false;

            if (dic_reverse_line.ContainsKey(line))
            {
                fkk = dic_reverse_line[line] == cur;
            }
            if (dic_reverse_line.ContainsKey(cur))
            {
                fkk = dic_reverse_line[cur] == line;
            }

            if (fkk) { continue; }

            #endregion

            // Only lists still in the unused list qualify, which leaves out pruned dead ends and
            // lists spent by earlier regions.
            if (!_listLines.Contains(line)) { continue; }

            List<Vector2> tPath = line;
            if (tPath.Count < 2) { continue; }
            // Only the candidate's first segment counts; later bends in that list do not affect
            // the choice.
            Vector2 tDir = tPath[1] - tPath[0];

            //  计算两向量夹角
            float degree = GeometryHelper.AngleFromTo(tDir, curDir);

            if (degree < f_rs)
            {
                f_rs = degree;
                rs = line;
            }
        }
        return rs;
    }



    /// <summary>
    /// 根据key查找
    /// </summary>
    /// <param name="key"></param>
    /// <param name="_lineMap"></param>
    /// <returns></returns>
    private static List<List<Vector2>> FindListByKey(Vector2 key, Dictionary<Vector2, List<List<Vector2>>> _lineMap)
    {
        // The first key within _errorValue of the point wins; the result is null when no key is
        // close.
        foreach (var item in _lineMap)
        {
            if (GeometryHelper.CheckEqual(item.Key, key, _errorValue))
            {
                return item.Value;
            }
        }
        return null;
    }


    #region - 计算闭合图形 -

    /// <summary>
    /// 根据边的列表 生成闭合面
    /// </summary>
    /// <param name="_lineMap">存储線段的 Map</param>
    /// <param name="last"></param>
    /// <param name="_listLines"></param>
    private static void Loop(ref Dictionary<Vector2, List<List<Vector2>>> _lineMap, ref List<List<List<Vector2>>> last, ref List<List<Vector2>> _listLines, Dictionary<List<Vector2>, List<Vector2>> dic_reverse_line)
    {
        // Drives the search like the other Loop overloads and passes dic_reverse_line through so
        // GetNextLine can rule out reverse pairs.
        if (_listLines.Count == 0) { return; }

        List<Vector2> t = _listLines[0];
        if (t == null)
        {
            _listLines.RemoveAt(0);
            Loop(ref _lineMap, ref last, ref _listLines, dic_reverse_line);
            return;
        }

        //  找到一个封闭区域
        List<List<Vector2>> one = new List<List<Vector2>>() { t };
        
        if (LoopOne(ref _lineMap, ref last, ref _listLines, ref one,dic_reverse_line))
        {
            last.Add(one);
        }

        // Every list left in the chain is spent, whether or not a loop was found.
        for (int i = 0; i < one.Count; i++)
        {
            if (_listLines.Contains(one[i]))
            {
                _listLines.Remove(one[i]);
            }
        }
        Loop(ref _lineMap, ref last, ref _listLines, dic_reverse_line);
    }

    /// <summary>
    /// 寻找闭合图形用的  目前已经找到的线段
    /// 不断线段将一条线段加入到 当前的链表中 知道构成闭合路径 构成闭合链表
    /// </summary>
    /// <param name="_lineMap"></param>
    /// <param name="last"></param>
    /// <param name="_listLines"></param>
    /// <param name="one"></param>
    /// <returns></returns>
    private static bool LoopOne(ref Dictionary<Vector2, List<List<Vector2>>> _lineMap, ref List<List<List<Vector2>>> last, ref List<List<Vector2>> _listLines, ref List<List<Vector2>> one, Dictionary<List<Vector2>, List<Vector2>> dic_reverse_line)
    {
        if (one.Count == 0) { return false; }

        List<Vector2> cur = one[one.Count - 1];
        if (cur != null)
        {
            List<Vector2> next = GetNextLine(cur, _lineMap, ref _listLines, dic_reverse_line);
            if (next == null)
            {
                // Dead end: the list leaves the chain, the unused list and the map, and the walk
                // retries from the previous list.
                one.Remove(cur);
                _listLines.Remove(cur);
                RemoveMapByStart(cur, ref _lineMap);

                if (one.Count == 0)    //  没有下一个可以选择的线段
                {
                    return false;
                }
                else                     //  退化一个线段
                {
                    return LoopOne(ref _lineMap, ref last, ref _listLines, ref one, dic_reverse_line);
                }
            }
            else                        //  不断添加下一条线段
            {
                one.Add(next);

                if (one.Count >= 2)             //  找到闭合结构
                {
                    List<Vector2> cur_n = one[one.Count - 1];

                    // A closing list with fewer than two points ends the attempt with false while
                    // its pieces are still in one, so Loop then spends them.
                    if (cur_n.Count < 2) { return false; }

                    //  会有重边并不是bug 出现条件是线面相交过大   
                    //  通过线相交的方式一定可以找到最小的闭合回路 进一步优化计算出所有闭合小区域
                    for (int t = 0; t < one.Count - 1; t++)
                    {
                        List<Vector2> item = one[t];

                        // An earlier list with fewer than two points also ends the attempt with
                        // false, with the same effect on the chain.
                        if (item.Count < 2) { return false; }

                        // Closure: an earlier list's first point lies within _errorValue of the
                        // new list's last point. Example: with chain [P0, P1, P2, P3, P4] and P4
                        // ending at P2's first point, t is 2 and the chain is trimmed to [P2, P3,
                        // P4].
                        if (GeometryHelper.CheckEqual(item[0], cur_n[cur_n.Count - 1], _errorValue))
                        {
                            for (int t1 = 0; t1 < t; t1++)
                            {
                                one.RemoveAt(0);
                            }

                            return true;
                        }
                    }
                }
                return LoopOne(ref _lineMap, ref last, ref _listLines, ref one, dic_reverse_line);
            }
        }

        return false;
    }
    #endregion
    
    /// <summary>
    /// Finds the bucket with the same first-match tolerance scan AddMapByStart uses and removes
    /// this exact list instance from it only.
    /// </summary>
    private static void RemoveMapByStart(List<Vector2> _line, ref Dictionary<Vector2, List<List<Vector2>>> _lineMap)
    {
        if (_line == null) { return; }

        List<Vector2> path = _line;
        if (path.Count < 2) { return; }
        
        foreach (var item in _lineMap)
        {
            if (GeometryHelper.CheckEqual(item.Key, path[0], _errorValue))
            {
                if (_lineMap[item.Key].Contains(_line))
                {
                    _lineMap[item.Key].Remove(_line);
                }
                break;
            }
        }

    }






    /// <summary>
    /// 将结果中的逆线段替换为原始线段
    /// </summary>
    /// <param name="last"></param>
    /// <param name="oldprts"></param>
    private static void FindOldLinePrt(ref List<List<List<Vector2>>> last, List<List<Vector2>> oldprts , Dictionary<List<Vector2>, List<Vector2>> dic_reverse_line)
    {
        // Replaces each reversed copy with the caller's original through dic_reverse_line; entries
        // already among the caller's lists, or missing from the dictionary, stay unchanged. Both
        // lookups go by list identity.
        for (int i = 0; i < last.Count; i++)
        {
            for (int i1 = 0; i1 < last[i].Count; i1++)
            {
                List<Vector2> line = last[i][i1];
                if (line == null) { continue; }
                if (!oldprts.Contains(line) && dic_reverse_line.ContainsKey(line))
                {
                    last[i][i1] = dic_reverse_line[line];

                }
            }
        }
    }

    /// <summary>
    /// 去掉重复
    /// </summary>
    /// <param name="last"></param>
    private static void TakeRepeat(ref List<List<List<Vector2>>> last)
    {
        // Keeps the first region of each group that holds the same list instances in any order,
        // and removes the rest.
        for (int i = 0; i < last.Count; i++)
        {
            for (int i1 = i; i1 < last.Count; i1++)
            {
                if (i != i1)
                {
                    if (CheckEqual(last[i], last[i1]))
                    {
                        last.RemoveAt(i1);
                        i1--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 检查两列表相等
    /// </summary>
    /// <param name="list1"></param>
    /// <param name="list2"></param>
    /// <returns></returns>
    private static bool CheckEqual(List<List<Vector2>> list1, List<List<Vector2>> list2)
    {
        // Contains on a list of lists compares by reference, so two regions are equal only when
        // they hold the same list instances, not merely lists with equal points.
        for (int i = 0; i < list1.Count; i++)
        {
            if (!list2.Contains(list1[i]))
            {
                return false;
            }
        }
        for (int i = 0; i < list2.Count; i++)
        {
            if (!list1.Contains(list2[i]))
            {
                return false;
            }
        }
        return true;
    }

    #endregion

    #region - 排出图形中线段重合 -


    public static List<Vector2> ToPolygon(List<List<Vector2>> ls)
    {
        // Copies the region's list of pieces because the recursive chaining removes pieces as it
        // uses them; the caller's region is left intact.
        List<List<Vector2>> lines = new List<List<Vector2>>();
        lines.AddRange(ls);

        List<Vector2> list = new List<Vector2>();
        ToPolygon(ref lines, ref list);

        // The point order is reversed whenever GeometryHelper.CheckWiwse returns true for the
        // chained loop.
        if (GeometryHelper.CheckWiwse(list))
        {
            list.Reverse();
        }

        return list;
    }

    private static void ToPolygon(ref List<List<Vector2>> lines, ref List<Vector2> list)
    {
        // The first call seeds the result with all points of the first remaining piece; an empty
        // seed piece leaves the result empty, so the next call seeds again from the following
        // piece.
        if (list.Count == 0)
        {
            if (lines.Count > 0)
            {
                list.AddRange(lines[0]);
                lines.RemoveAt(0);
                ToPolygon(ref lines, ref list);
            }
            return;
        }

        // Each later call appends one piece that touches the current last point within _errorValue
        // and then recurses; pieces with fewer than two points are never attached after the seed.
        Vector2 last = list[list.Count - 1];

        for (int i = 0; i < lines.Count; i++)
        {
            List<Vector2> item = lines[i];

            if (item.Count >= 2)
            {
                if (GeometryHelper.CheckEqual(last, item[0], _errorValue))
                {
                    List<Vector2> tItem = new List<Vector2>();
                    tItem.AddRange(item);
                    // The piece's first point is dropped because it duplicates the joint already
                    // at the end of the result.
                    tItem.RemoveAt(0);

                    list.AddRange(tItem);
                    lines.RemoveAt(i);
                    ToPolygon(ref lines, ref list);
                    return;
                }
                else if (GeometryHelper.CheckEqual(last, item[item.Count - 1], _errorValue))
                {
                    // A piece stored in the opposite direction is attached through
                    // GeometryHelper.Reverse, again without its first point, which is then the
                    // shared joint.
                    List<Vector2> tItem = GeometryHelper.Reverse(item);

                    tItem.RemoveAt(0);

                    list.AddRange(tItem);
                    lines.RemoveAt(i);
                    ToPolygon(ref lines, ref list);
                    return;
                }
            }
        }
        // Reached when no piece attaches. For a closed region the last point added equals the
        // seed's first point, so removing it leaves each corner once: pieces [A, B], [B, C], [C,
        // A] chain to A, B, C, A and end as A, B, C. The last point is removed even if some pieces
        // stay unattached.
        list.RemoveAt(list.Count - 1); 
    }

    public static List<List<List<Vector2>>> GetCustomOutAreaList(List<List<Vector2>> ls)
    {
        // Regions come from the point-list GetAreaList, and each is converted to a polygon once,
        // keyed by the region's list instance.
        List<List<List<Vector2>>> _areaList = GetAreaList(ls);

        Dictionary<List<List<Vector2>>, List<Vector2>> _dicPolygon = new Dictionary<List<List<Vector2>>, List<Vector2>>();
        for (int i = 0; i < _areaList.Count; i++)
        {
            _dicPolygon.Add(_areaList[i], ToPolygon(_areaList[i]));
        }

        List<List<List<Vector2>>> rs = new List<List<List<Vector2>>>();
        for (int i = 0; i < _areaList.Count; i++)
        {
            List<List<Vector2>> itemLine = _areaList[i];

            if (itemLine == null) { continue; }

            if (!_dicPolygon.ContainsKey(itemLine)) { continue; }

            // A region is kept only if GeometryHelper.CheckInPolygon returns false for every other
            // region, with the other region's polygon passed first and this region's polygon
            // second.
            bool inOther = false;
            List<Vector2> itemPolygon = _dicPolygon[itemLine];
            for (int t = 0; t < _areaList.Count; t++)
            {
                if (i != t)
                {
                    List<List<Vector2>> tLine = _areaList[t];

                if (tLine == null) { continue; }

                    if (!_dicPolygon.ContainsKey(tLine)) { continue; }

                    if (GeometryHelper.CheckInPolygon(_dicPolygon[tLine], itemPolygon, _errorValue))
                    {
                        inOther = true;
                        break;
                    }
                }
            }

            if (!inOther)
            {
                // Kept regions stay in GetAreaList order and are returned as lists of pieces, not
                // as the polygons built above.
                rs.Add(itemLine);
            }
        }

        return rs;
    }
    #endregion

    #endregion
}
