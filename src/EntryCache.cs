/*
 * Caches leaderboard entries in a dictionary keyed by rank, where gaps below the highest loaded
 * rank hold null placeholders. PopulateWithGaps merges a batch of entries and fills those gaps.
 * ClearIfStale empties the whole cache when a player is not cached or their incoming score sorts
 * ahead of the cached one. HasFullPage and GetPage filter through ScoreFilters.Matches, sort by
 * rank and cut out a slice, while FindFirstMatch sorts the filtered entries by score in the
 * board's sort order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 順位をキーにしてリーダーボードのエントリを保持する入れ物
/// </summary>
class EntryCache
{
    //----------------------------------------------------
    //	クラス
    //----------------------------------------------------

    /// <summary>
    /// ソートの仕方を決定するための比較判定装置
    /// </summary>
    class DirectionComparer : IComparer<long>
    {
        CacheStorage sortOrder;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sortOrder">ソート順</param>
		public DirectionComparer(CacheStorage sortOrder)
        {
            this.sortOrder = sortOrder;
        }

		/// <summary>
		/// Ascending gives the natural order and any other value reverses it: for 3 and 7,
		/// Ascending returns -1 and Descending returns 1.
		/// </summary>
		public int Compare(long x, long y)
        {
            if (this.sortOrder == CacheStorage.Ascending) //昇順
            {
                return x.CompareTo(y);
            }
            else//降順 
            {
                return y.CompareTo(x);
            }
        }
    }

    //----------------------------------------------------
    //	メンバ変数
    //----------------------------------------------------
	private Dictionary<long, LeaderboardEntry> entries;
    /// <summary>
    /// Orders scores best-first for the board's sort order. In ClearIfStale, a negative result
    /// means the new score sorts before the cached one.
    /// </summary>
    private DirectionComparer comparer;
    private DirectionComparer reverseComparer;

    //----------------------------------------------------
    //	コンストラクタ
    //----------------------------------------------------
	public EntryCache(CacheStorage sortOrder)
    {
        // 500 is only the initial capacity; the dictionary grows past it as ranks are added.
        this.entries = new Dictionary<long, LeaderboardEntry>(500);

        this.comparer = new DirectionComparer(sortOrder);
        // Holds the opposite order. No method uses it.
        this.reverseComparer = new DirectionComparer(sortOrder == CacheStorage.Ascending ? CacheStorage.Descending : CacheStorage.Ascending);
    }

    //----------------------------------------------------
    //	メソッド（public）
    //----------------------------------------------------

    /// <summary>
    /// 管理を終了する
    /// </summary>
    public void ClearEntries()
    {
        // Drops real entries and null placeholders alike, so HasFullPage fails for any non-empty
        // range until PopulateWithGaps runs again.
        this.entries.Clear();
    }

    /// <summary>
    /// 管理データが古ければ破棄する
    /// </summary>
    /// <param name="newEntry">最新のデータ</param>
	public void ClearIfStale(LeaderboardEntry newEntry)
    {
        //管理しているデータの中から同じ名前のデータを取得する
		LeaderboardEntry current = this.FindByName(newEntry.DisplayName);

        //取得できなかった or 比較して上位であれば管理データを破棄する
        if ((current == null) || (this.comparer.Compare(newEntry.Score, current.Score) < 0))
        {
            // With Ascending order, a new score of 80 against a cached 100 gives Compare = -1, so
            // everything is cleared. With Descending order the same pair gives 1 and the cache
            // stays. An equal score gives 0 and also keeps it.
            this.ClearEntries();
        }
    }

    /// <summary>
    /// データを一括更新する(連番はIDとして形成。抜けている部分の管理クラスは自動生成する）
    /// </summary>
    /// <param name="updateList">データリスト</param>
	public void PopulateWithGaps(List<LeaderboardEntry> updateList)
    {
        // Starts at 0, so a batch that is empty or holds only ranks of 0 or below adds no
        // placeholders.
        long maxRank = 0;

        //データリストを回す
		for (int i = 0; i < updateList.Count; i++)
        {
            //連番IDを取得する
			long rank = updateList[i].Rank;

            //辞書内になければ新規登録する
            if (this.entries.ContainsKey(rank) == false)
            {
                this.entries.Add(rank, updateList[i]);
            }

            //辞書内にあればデータを更新する
            else
            {
                // A later item with the same rank overwrites an earlier one, and a real entry
                // replaces a null placeholder left by an earlier call.
                this.entries[rank] = updateList[i];
            }

            //一番大きなIDを記録しておく
            if (maxRank < rank)
            {
                maxRank = rank;
            }
        }

        //最大IDまで連番でNULLを登録していく
		for (long id = 1; id < maxRank; id++)
        {
            //抜けている部分があればNULLを登録しておく
            if (this.entries.ContainsKey(id) == false)
            {
                // For example, ranks 2 and 5 added to an empty cache give keys 2 and 5 with
                // entries and keys 1, 3 and 4 as null. The loop stops below maxRank because that
                // key is already present. Keys above maxRank from earlier calls are left as they
                // are.
                this.entries.Add(id, null);
            }
        }
    }

    /// <summary>
    /// 指定ステータス条件内に任意の個数のデータがあるかを確認する
    /// </summary>
    /// <param name="range">決定条件</param>
    /// <param name="criteria">条件ステータス</param>
    /// <param name="platform">ソーシャルプラットフォーム</param>
    /// <returns>true:取得できた / false:取得できなかった</returns>
	public bool HasFullPage(ScoreRange range, LeaderboardScope criteria, ISocialPlatform platform)
    {
        //指定範囲に該当するものすべて
        var matches =
            from entry in this.entries
            where ScoreFilters.Matches(entry.Value, criteria, platform, true)
            orderby entry.Key
            select entry;

        //指定範囲の中から取得したものすべて
        var page = matches.Skip(range.Start).Take(range.Length).ToList();

        //取得できた個数確認
        if (page.Count != range.Length)
        {
            // Too few matches after Start means the cache does not reach the end of the requested
            // slice.
            return false;
        }

        //指定範囲の中に一つでもデータがないものがあれば失敗
        for (int i = 0; i < range.Length; i++)
        {
            // A null placeholder inside the slice is a rank with no data, so the page counts as
            // incomplete.
            if (page[i].Value == null)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 指定ステータス条件内のデータを取得する
    /// </summary>
    /// <param name="criteria">条件ステータス</param>
    /// <param name="platform">ソーシャルプラットフォーム</param>
    /// <returns>指定ステータス条件内のデータ</returns>
	public LeaderboardEntry FindFirstMatch(LeaderboardScope criteria, ISocialPlatform platform)
    {
        //指定範囲に該当するものすべて
        var matches = this.entries
            .Where(entry => ScoreFilters.Matches(entry.Value, criteria, platform))
            .OrderBy(entry => entry.Value.Score, this.comparer);

        // The sort uses the comparer, so the first entry has the lowest score on an Ascending
        // board and the highest on a Descending one. First throws InvalidOperationException when
        // no entry passes the filter.
        return matches.First().Value;
    }

    /// <summary>
    /// 指定ステータス条件内のデータを任意の個数分取得する
    /// </summary>
	/// <param name="range">決定条件</param>
    /// <param name="criteria">条件ステータス</param>
    /// <param name="platform">ソーシャルプラットフォーム</param>
    /// <returns>指定ステータス条件内から取得したデータ</returns>
	public List<LeaderboardEntry> GetPage(ScoreRange range, LeaderboardScope criteria, ISocialPlatform platform)
    {
        //指定範囲に該当するものすべて
        var matches =
            from entry in this.entries
            where ScoreFilters.Matches(entry.Value, criteria, platform, true)
            orderby entry.Key
            select entry;

        //指定範囲の中から取得したものすべて
        var page = matches.Skip(range.Start).Take(range.Length);

        //中身を取り出してリストにして返す
        return new List<LeaderboardEntry>(page.Select(e => e.Value));
    }


    //----------------------------------------------------
    //	メソッド（private）
    //----------------------------------------------------

    /// <summary>
    /// 決め手のキーを参照して、データを取得する
    /// </summary>
    /// <param name="name">決め手となるキー</param>
    /// <returns>管理データ</returns>
	private LeaderboardEntry FindByName(string name)
    {
        try
        {
            // Null placeholders are skipped before the names are compared. If several entries
            // share a name, the one returned depends on dictionary enumeration order, not on rank.
            var found =
            from entry in this.entries
            where ((entry.Value != null) && (entry.Value.DisplayName == name))//このフィールドのデータが見つかった
            select entry;

            return found.First().Value;
        }
        catch (InvalidOperationException)
        {
            // First throws InvalidOperationException on an empty result, and this turns it into
            // null, which ClearIfStale treats as a player who is not in the cache.
            return null;
        }
        catch (Exception e)
        {
            throw e;
        }
    }
}
