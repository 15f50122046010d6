/*
 * Reads game tables from XML text assets into rows, then into typed, key-sorted lookup tables.
 * LoadResourcesData finds each XML file in Resources or a downloaded asset bundle. LoadData turns
 * every element into a Hashtable of attributes, after applying DEFINE values, ALIAS names and
 * packed flag bits. LoadDataFromXML feeds those rows table by table to Load, which sets the shared
 * static m_Table to each row before building that row's object, so the typed getters can read it.
 * A parse failure in a getter sets m_bNeedToExit, and the process exits once all tables are
 * loaded.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using TELRELIN.Debug.Loggers;

namespace TELRELIN.GameData
{
    public class _GAMEDATA_
    {
		/// <summary>
		/// GetLong and GetULong replace these exact int values with the LONG_ counterparts, so a
		/// data file can mark a wide long as unlimited with a value that fits in an int.
		/// </summary>
		public const int INT_POS_UNLIMITED = 16777215;
		public const int INT_NEG_UNLIMITED = -16777216;
		public const float FLOAT_POS_UNLIMITED = 16777215.0f;
		public const float FLOAT_NEG_UNLIMITED = -16777216.0f;
		public const long LONG_POS_UNLIMITED = 72057594037927935L;
		public const long LONG_NEG_UNLIMITED = -72057594037927934L;

		/// <summary>
		/// The row being read during Load. It is static on the non-generic base, so every
		/// _GAMEDATA_&lt;K, V&gt; shares it, and it is null outside Load, which makes every getter
		/// return its Default.
		/// </summary>
		protected static Hashtable m_Table;

		public static bool m_bLoadPreXmlEnd = false;
		public static bool m_bLoadXmlEnd = false;
        /// <summary>
        /// Set by GetInt, GetUInt and GetFloat when a present value fails to parse; LoadDataFromXML
        /// checks it only after every table has loaded, so all bad values are logged before the
        /// process exits.
        /// </summary>
        public static bool m_bNeedToExit = false;

		/// <summary>
		/// Set before each table loads so that Load's duplicate-key error can name the table.
		/// </summary>
		public static string m_LoadingTableName = string.Empty;
        /// <summary>
        /// Fallback sources tried only when Resources.Load finds nothing: g_DownloadAssetBundle for
        /// data tables, g_AssetVersion for the version file.
        /// </summary>
        public static UnityEngine.AssetBundle g_DownloadAssetBundle = null;
        public static UnityEngine.AssetBundle g_AssetVersion = null;

        /// <summary>
        /// Same lookup order as LoadResourcesData, but uses the version bundle, and also stores a
        /// hash of the whole text in _VERSION_.g_Version before the text is handed out as an XML
        /// reader.
        /// </summary>
        public static XmlTextReader LoadVersion(string filename)
        {
            UnityEngine.TextAsset lpAsset = null;

                if (lpAsset == null)
                {
                    try
                    {
                        // Resources.Load takes a path with no extension, while the bundle lookup
                        // below appends ".xml" to the same name.
                        lpAsset = (UnityEngine.TextAsset)UnityEngine.Resources.Load(filename, typeof(UnityEngine.TextAsset));
                    }
                    catch (Exception E)
                    {
                        UnityEngine.Debug.Log(E.ToString());
                    }
                }

                if (lpAsset == null && g_AssetVersion != null)
                {
                    try
                    {
                        lpAsset = (UnityEngine.TextAsset)g_AssetVersion.LoadAsset(filename + ".xml", typeof(UnityEngine.TextAsset));
                    }
                    catch (Exception E)
                    {
                        UnityEngine.Debug.Log(E.ToString());
                    }
                }



            // The hash comes from Utility.GetMD5Hash over the raw text, so any byte change in the
            // file gives a new g_Version.
            _VERSION_.g_Version = Utility.GetMD5Hash(lpAsset.text);
            StringReader reader = new StringReader(lpAsset.text);
            return new XmlTextReader(reader);
        }

        /// <summary>
        /// Returns a reader over the asset text, or null if neither source has the file; a failed
        /// load is logged and the next source is tried.
        /// </summary>
        public static XmlTextReader LoadResourcesData(string filename)
        {
            UnityEngine.TextAsset lpAsset = null;

            if (lpAsset == null)
            {
                try
                {
                    lpAsset = (UnityEngine.TextAsset)UnityEngine.Resources.Load(filename, typeof(UnityEngine.TextAsset));
                }
                catch (Exception E)
                {
                    UnityEngine.Debug.Log(E.ToString());
                }
            }

            if (lpAsset == null && g_DownloadAssetBundle != null)
            {
                try
                {
                    lpAsset = (UnityEngine.TextAsset)g_DownloadAssetBundle.LoadAsset(filename + ".xml", typeof(UnityEngine.TextAsset));
                }
                catch (Exception E)
                {
                    UnityEngine.Debug.Log(E.ToString());
                }
            }

            // A null result is allowed: LoadData skips null readers, so a missing file yields no
            // rows rather than an exception.
            if (lpAsset == null)
                return null;

            StringReader reader = new StringReader(lpAsset.text);
            return new XmlTextReader(reader);
        }

        /* 플래그 데이터 클래스 */
        private class FlagData
        {
            /// <summary>
            /// FlagName is the element name (after alias lookup) of the element that defined the
            /// flag, and it becomes the column that collects the bits; nFlag is the bit value
            /// parsed as hex.
            /// </summary>
            public string FlagName;
            public uint nFlag;
        }

        /* 데이터 로드 함수 */
        public static List<Hashtable> LoadData(XmlTextReader[] readerS)
        {
            // Stays null until a non-null reader is met, so if every reader is null the result is
            // null and Load keeps the table it already had.
            List<Hashtable> Data_list = null;
            foreach (XmlTextReader reader in readerS)
            {
                if (reader == null)
                    continue;
                // Passed by ref so that the first reader creates the list and later readers append
                // to it; this merges several files into one table.
                LoadDataInner(ref Data_list, reader);
            }

            return Data_list;
        }

        public static List<Hashtable> LoadData(XmlTextReader reader)
        {
            return LoadData(new XmlTextReader[] { reader });
        }

        /// <summary>
        /// Parses one XML stream element by element and disposes of the reader when done. DEFINE,
        /// ALIAS and flag definitions are scoped to this stream and must appear before the elements
        /// that use them, because each element is resolved against the tables as they stand when it
        /// is read.
        /// </summary>
        private static void LoadDataInner(ref List<Hashtable> Data_list, XmlTextReader reader)
        {
            if (Data_list == null)
            {
                Data_list = new List<Hashtable>();
            }

            using ( reader )
            {
                // defTable maps a symbol to its value, aliasTable maps an alias to its real name,
                // and dataTable maps a flag name to its FlagData.
                Hashtable defTable = new Hashtable();
                Hashtable aliasTable = new Hashtable();
                Hashtable dataTable = new Hashtable();

                while (reader.Read())
                {
                    // Created for every node, including non-elements, and added only if it ends up
                    // with at least one plain attribute.
                    Hashtable dataHash = new Hashtable();
                    Hashtable flagHash = null;
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                if (reader.Name == "DEFINE")
                                {
                                    while (reader.MoveToNextAttribute()) // Read the attributes.
                                    {
                                        // Hashtable.Add throws on a repeated key, so a symbol must
                                        // be defined only once per stream; the same holds for
                                        // aliases and flag names below.
                                        defTable.Add(reader.LocalName, reader.Value);
                                    }
                                }
                                else if (reader.Name == "ALIAS")
                                {
                                    while (reader.MoveToNextAttribute()) // Read the attributes.
                                    {
                                        // The direction is reversed: the attribute value is the
                                        // alias and the attribute name is the real name, so <ALIAS
                                        // hp="HitPoint"/> lets HitPoint be written in place of hp.
                                        aliasTable.Add(reader.Value, reader.LocalName);
                                    }
                                }
                                else
                                {
                                    flagHash = new Hashtable();

                                    string dataName = reader.Name;
                                    // The element name is resolved through aliases too, so flags
                                    // defined under an aliased element collect under the real
                                    // name.
                                    if (aliasTable[dataName] != null)
                                        dataName = (string)aliasTable[dataName];

                                    while (reader.MoveToNextAttribute())
                                    {
                                        string name = reader.LocalName;
                                        string value = reader.Value;
                                        // A flag definition: the __name__ value is the flag name
                                        // and the next attribute's value is its bit. The check
                                        // uses the raw attribute name, before alias lookup.
                                        if (name == "__name__")
                                        {
                                            if (reader.MoveToNextAttribute())
                                            {
                                                FlagData flagD = new FlagData();
                                                flagD.FlagName = dataName;
                                                // The hex text has no 0x prefix, so <ATTR
                                                // __name__="FIRE" bit="4"/> defines FIRE as 4 in
                                                // group ATTR, and "10" would mean 16.
                                                flagD.nFlag = System.Convert.ToUInt32(reader.Value, 16); // 문자열의 0x 는 표시하지 않는다.

                                                dataTable.Add(value, flagD);
                                            }
                                            // Attributes after the bit are ignored, and any before
                                            // __name__ have already gone into dataHash.
                                            break;
                                        }

                                        // The value is replaced first and the name second, so a
                                        // DEFINE symbol that expands to "1" also sets a flag.
                                        if (defTable[value] != null)
                                            value = (string)defTable[value];

                                        if (aliasTable[name] != null)
                                            name = (string)aliasTable[name];



                                        // Given FIRE=1 and ICE=2 in group ATTR, <SKILL id="3"
                                        // FIRE="1" ICE="2"/> adds 1 to ATTR and stores ICE as the
                                        // plain column "2", because only the value "1" counts as
                                        // setting a flag; with ICE="1" as well, ATTR would total
                                        // 3.
                                        if (dataTable[name] != null && value == "1") // flag
                                        {
                                            if (flagHash[((FlagData)dataTable[name]).FlagName] == null)
                                            {
                                                flagHash.Add(((FlagData)dataTable[name]).FlagName, ((FlagData)dataTable[name]).nFlag);
                                            }
                                            else
                                            {
                                                flagHash[((FlagData)dataTable[name]).FlagName] = (uint)flagHash[((FlagData)dataTable[name]).FlagName] + ((FlagData)dataTable[name]).nFlag;
                                            }
                                        } else {
                                            dataHash.Add(name, value);
                                        }
                                    }//while (reader.MoveToNextAttribute())

                                    // Flag totals are merged only when the element also has a
                                    // plain attribute; they are stored as uint under the group
                                    // name, which GetUInt reads directly.
                                    if (dataHash.Count > 0)
                                    {
                                        // flag 처리가 끝나면 dataHash에 저장한다
                                        foreach (object key in flagHash.Keys)
                                        {
                                            dataHash.Add(key, flagHash[key]);
                                        }
                                    }
                                }//else
                                break;
                            }//case XmlNodeType.Element:
                    }//switch (reader.NodeType)

                    // Flag-definition and DEFINE/ALIAS elements normally leave dataHash empty, so
                    // they add no row.
                    if (dataHash.Count > 0)
                    {
                        Data_list.Add(dataHash);
                    }
                }//while (reader.Read())
            }//using ( reader )
        }

        /// <summary>
        /// Maps a table name to a reader, or to null when the file is absent; LoadResourcesData has
        /// this shape.
        /// </summary>
        public delegate XmlTextReader XmlReaderFunc(string name);

		/// <summary>
		/// Loads every table in a fixed sequence through func. Each typed Load replaces that
		/// table's previous contents, and a table whose reader is null keeps what it had. Exits the
		/// process at the end if any getter reported a bad value.
		/// </summary>
		public static void LoadDataFromXML(XmlReaderFunc func)
		{
			m_LoadingTableName = "herogroup";
			_HEROGROUPDATA_.Load(LoadData(func("herogroup")));

			m_LoadingTableName = "hero";
			_GAMEDATA_<_HERODATA_>.Load(LoadData(func("hero")), string.Empty);

			m_LoadingTableName = "equip";
			_GAMEDATA_<_EQUIPDATA_>.Load(LoadData(func("equip")), string.Empty);

			m_LoadingTableName = "specialname";
			_GAMEDATA_<_SPECIALNAMEDATA_>.Load(LoadData(func("specialname")), string.Empty);

			m_LoadingTableName = "skill";
			_GAMEDATA_<_SKILLDATA_>.Load(LoadData(func("skill")), string.Empty);

			m_LoadingTableName = "buff";
			_GAMEDATA_<_BUFFDATA_>.Load(LoadData(func("buff")), string.Empty);

			m_LoadingTableName = "skillpic";
			_GAMEDATA_<_SKILLPICDATA_>.Load(LoadData(func("skillpic")), string.Empty);

			m_LoadingTableName = "area";
			_GAMEDATA_<_AREADATA_>.Load(LoadData(func("area")), string.Empty);

			m_LoadingTableName = "map";
			_MAPDATA_.Load(LoadData(func("map")));

			m_LoadingTableName = "boss_status";
			_GAMEDATA_<_BOSSSTATUSDATA_>.Load(LoadData(func("boss_status")), string.Empty);

			m_LoadingTableName = "acitivity";
			_ACTIVITYDATA_.Load(LoadData(func("acitivity")));

			m_LoadingTableName = "point_collection";
			_POINTCOLLECTIONDATA_.Load(LoadData(func("point_collection")));

			m_LoadingTableName = "bossfight";
			_GAMEDATA_<_BOSSFIGHTDATA_>.Load(LoadData(func("bossfight")), string.Empty);

			m_LoadingTableName = "addendum_boss";
			_GAMEDATA_<_ADDENDUMBOSSDATA_>.Load(LoadData(func("addendum_boss")), string.Empty);

			m_LoadingTableName = "challenge";
			_CHALLENGEDATA_.Load(LoadData(func("challenge")));

			m_LoadingTableName = "challenge_map";
			_CHALLENGEMAPDATA_.Load(LoadData(func("challenge_map")));

			m_LoadingTableName = "item";
			_GAMEDATA_<_ITEMDATA_>.Load(LoadData(func("item")), string.Empty);

			m_LoadingTableName = "combine";
			_GAMEDATA_<_COMBINEDATA_>.Load(LoadData(func("combine")), string.Empty);

			m_LoadingTableName = "advanture";
			_GAMEDATA_<_ADVANTRUE_>.Load(LoadData(func("advanture")), string.Empty);

			m_LoadingTableName = "workshop";
			_WORKSHOPDATA_.Load(LoadData(func("workshop")));

			m_LoadingTableName = "quest";
			_QUESTDATA_.Load(LoadData(func("quest")));

			m_LoadingTableName = "achievement";
			_GAMEDATA_<_ACHIEVEMENT_>.Load(LoadData(func("achievement")), string.Empty);

			m_LoadingTableName = "eventbook";
			_GAMEDATA_<_EVENTBOOKDATA_>.Load(LoadData(func("eventbook")), string.Empty);

			m_LoadingTableName = "string";
			_GAMEDATA_<_STRINGDATA_>.Load(LoadData(func("string")), string.Empty);

			m_LoadingTableName = "reserved";
			_GAMEDATA_<_RESERVEDDATA_>.Load(LoadData(func("reserved")), string.Empty);

			m_LoadingTableName = "filter";
			_GAMEDATA_<_FILTERDATA_>.Load(LoadData(func("filter")), string.Empty);

			m_LoadingTableName = "exp";
			_EXPDATA_.Load(LoadData(func("exp")));

			m_LoadingTableName = "iab";
			_IAB_.Load(LoadData(func("iab")));

			m_LoadingTableName = "vientianebook";
			_GAMEDATA_<_VIENTIANEBOOK_>.Load(LoadData(func("vientianebook")), string.Empty);

			m_LoadingTableName = "help";
			_GAMEDATA_<_HELPDATA_>.Load(LoadData(func("help")), string.Empty);

			m_LoadingTableName = "maintalk";
            // Three files are merged into one maintalk table, so their keys must not collide; a
            // repeat is logged and only the first row is kept.
            _GAMEDATA_<_MAINTALKDATA_>.Load(LoadData(new XmlTextReader[] { func("maintalk"), func("princesstalk"), func("hallotalk") }), string.Empty);

			m_LoadingTableName = "reporttalk";
			_GAMEDATA_<_REPORTTALK_>.Load(LoadData(func("reporttalk")), string.Empty);

			m_LoadingTableName = "newhand";
			_NEWHAND_.Load(LoadData(func("newhand")));

			m_LoadingTableName = "specialitem";
			_GAMEDATA_<_SPECIALITEMDATA_>.Load(LoadData(func("specialitem")), string.Empty);

			m_LoadingTableName = "mappoint";
			_GAMEDATA_<_MAPPOINTDATA_>.Load(LoadData(func("mappoint")), string.Empty);

			m_LoadingTableName = "wave";
			_WAVEDATA_.Load(LoadData(func("wave")));

			m_LoadingTableName = "hallo";
			_GAMEDATA_<_HALLODATA_>.Load(LoadData(func("hallo")), string.Empty);

			m_LoadingTableName = "challenge_wave";
			_CHALLENGEWAVEDATA_.Load(LoadData(func("challenge_wave")));

			if (m_bNeedToExit == true)
			{
				// Exits with the current Environment.ExitCode, which is whatever the process
				// already had set.
				System.Environment.Exit(System.Environment.ExitCode);
			}
		}

		// ----------------------------------------------------------------------------------------------------
        #region 문자열길이 체크
        public static bool IsStringLengthOver(string pText, int nNum)
        {
            // Counts UTF-8 bytes, not characters: "가나" is 6 bytes, so with nNum 5 the result is
            // true.
            return System.Text.Encoding.UTF8.GetBytes(pText).Length > nNum;
        }
        #endregion

        #region 금지단어 체크
        /// <summary>
        /// Returns true when the text is empty or contains any of the listed characters, so a true
        /// result means the name is rejected.
        /// </summary>
        public static bool IsSpecialWord_Name(string pText)
        {
            if (pText.Length > 0)
            {

                // Adds the ASCII space and the ideographic space U+3000 to the set used by
                // IsSpecialWord, so names cannot contain spaces.
                string SpeicalToken = "~`!@#$%^&*()=+|?<>/,;'\"\\{}\u3000 ";

                for (int i = 0; i < pText.Length; ++i)
                {
                    for (int j = 0; j < SpeicalToken.Length; ++j)
                    {
                        if (pText[i] == SpeicalToken[j])
                        {
                            return true;
                        }

                    }
                }
                return false;
            }
            
            // An empty string counts as special, so it is also rejected.
            return true;
        }

        /// <summary>
        /// Same test as IsSpecialWord_Name but spaces are allowed.
        /// </summary>
        public static bool IsSpecialWord(string pText)
        {
            if (pText.Length > 0)
            {

                string SpeicalToken = "~`!@#$%^&*()=+|?<>/,;'\"\\{}";

                for (int i = 0; i < pText.Length; ++i)
                {
                    for (int j = 0; j < SpeicalToken.Length; ++j)
                    {
                        if (pText[i] == SpeicalToken[j])
                        {
                            return true;
                        }

                    }
                }
                return false;
            }

            return true;
        }
		#endregion

		/// <summary>
		/// Checks ids 1, 2, 3 and so on while a row exists, so the scan stops at the first gap in
		/// the ids and words after it are never checked. The match is a case-sensitive substring
		/// test.
		/// </summary>
		public static bool IsReservedWord(string pText)
		{
			string pWord = null;
			int nCount = 1;
			while (_GAMEDATA_<uint, _RESERVEDDATA_>.GetData((uint)nCount) != null)
			{
				pWord = _RESERVEDDATA_.GetString((uint)nCount);
				if (pText.Contains(pWord) == true)
				{
					return true;
				}

				++nCount;
			}
			
			return false;
		}

		/// <summary>
		/// Same id walk and substring test as IsReservedWord, run over the filter table.
		/// </summary>
		public static bool IsFilterWord(string pText)
		{
			string pWord = null;
			int nCount = 1;
			while (_GAMEDATA_<uint, _FILTERDATA_>.GetData((uint)nCount) != null)
			{
				pWord = _FILTERDATA_.GetString((uint)nCount);
				if (pText.Contains(pWord) == true)
				{
					return true;
				}

				++nCount;
			}

            return false;
		}
    }

	/// <summary>
	/// Typed table with rows of type V keyed by K. Each closed generic type has its own static
	/// m_datas and m_Key, while m_Table is shared through the base class.
	/// </summary>
	public class _GAMEDATA_<K, V> : _GAMEDATA_ where V : class, new()
	{

		/// <summary>
		/// The key of the row being built; set before new V() so that the constructor can read it
		/// through GetKey.
		/// </summary>
		protected static K m_Key;
		/// <summary>
		/// Sorted by K, so index order, GetMinKey and GetMaxKey all follow ascending key order;
		/// null until the first Load.
		/// </summary>
		protected static SortedList<K, V> m_datas = null;

		public static V GetData(K k)
		{
			V lpData = null;
			if (m_datas != null && m_datas.TryGetValue(k, out lpData) == true)
			{
				return lpData;
			}

			return null;
		}

		/// <summary>
		/// SortedList.Values is a live view, so a list returned here is emptied when the next Load
		/// clears the old table.
		/// </summary>
		public static IList<V> GetDataList()
		{
			return m_datas.Values;
		}

		/// <summary>
		/// Hands the sorted list and both bounds to BinarySearchList unchanged; the bound rules are
		/// whatever that helper applies.
		/// </summary>
		public static List<KeyValuePair<K, V>> Range(K lower, K upper)
		{
			return BinarySearchList.Range(m_datas, lower, upper);
		}

		public static List<V> RangeData(K lower, K upper)
		{
			return BinarySearchList.RangeValue(m_datas, lower, upper);
		}

		public static K GetKey()
		{
			return m_Key;
		}

		protected delegate bool KeyFunc(out K key);
		/// <summary>
		/// keyfunc reads the key from the current m_Table row and returns false to skip the row. A
		/// null Data_list leaves the old table in place.
		/// </summary>
		protected static void Load(List<Hashtable> Data_list, KeyFunc keyfunc)
		{
			if (Data_list == null)
			{
				return;
			}

            if (m_datas != null)
            {
                // Clearing the old list empties any view handed out earlier by GetDataList before
                // it is replaced.
                m_datas.Clear();
            }

			// Sized to the row count, which is an upper bound because skipped rows and repeated
			// keys add nothing.
			m_datas = new SortedList<K, V>(Data_list.Count);
			foreach (Hashtable Table in Data_list)
			{
				// Must be set before keyfunc and new V() run, since both read the row only through
				// m_Table.
				m_Table = Table;
				K key;
				if (keyfunc(out key) == true)
				{
					// 만약 중복되는 key가 있으면 여기를 살펴보길!!
					// 그게 키값을 잘못 안넣었거나 -_-

					m_Key = key;
					try
					{
						// V's constructor runs before Add, so on a repeated key it still runs and
						// its result is discarded. Any exception inside this try, including one
						// thrown by a getter in that constructor, lands in the catch below and is
						// logged with the repeated-key message, and the row is skipped.
						m_datas.Add(key, new V());
					}
					catch { UnityEngine.Debug.LogError(string.Format("{0} is repeated on {1}", key.ToString(), m_LoadingTableName)); }
				}
			}
			// Reset so that getter calls outside Load return their defaults.
			m_Table = null;
		}

		//-----------------------------------------------------------------------------------------------------------

		/* 해당 인덱로 불러오기 */
		public static V GetByIndex(int index)
		{
			// The index follows ascending key order; an index at or past Count returns null.
			if (index < m_datas.Count)
			{
				return m_datas.Values.ElementAt(index);
			}

			return null;
		}

		/* 테이블의 최소, 최대 인덱스 구하기 */
		public static K GetMinKey()
		{
			// Needs at least one row, since Keys[0] on an empty list throws.
			return m_datas.Keys[0];
		}

		public static K GetMaxKey()
		{
			return m_datas.Keys[m_datas.Count - 1];
		}

		public static K[] GetKeyArray()
		{
			return m_datas.Keys.ToArray();
		}

		public static int GetMaxCount()
		{
			// Returns 0 both before any Load and for a loaded but empty table.
			return m_datas == null ? 0 : m_datas.Count;
		}

		/* 팩션컬러는 4가지 (rgb + i)의 값을 uint형으로 반환해 줍니다 */
		protected static uint GetUColor(byte[] cColor)
		{
			// Takes r, g, b with an optional fourth byte that becomes the top byte. Any other
			// length returns uint.MaxValue.
			if ((cColor.Length != 3) && (cColor.Length != 4))
			{
				return uint.MaxValue;
			}

			uint nColor = new uint();
			if (cColor.Length == 4)
			{
				nColor += ((uint)cColor[3]) << 24;
			}
			else
			{
				// 4278190080 is 0xFF000000, so a 3-byte color gets 255 in the top byte: {255, 128,
				// 0} gives 0xFFFF8000.
				nColor += 4278190080U;
			}
			nColor += (((uint)cColor[0]) << 16);
			nColor += (((uint)cColor[1]) << 8);
			nColor += cColor[2];

			return nColor;
		}

		protected static int GetInt(string name)
		{
			return GetInt(name, 0);
		}

		/// <summary>
		/// Reads a column of the current row. A missing column returns Default without logging,
		/// while a present value that fails to parse logs the error, flags the process to exit and
		/// returns Default.
		/// </summary>
		protected static int GetInt(string name, int Default)
		{
			int nResult = 0;

			if (m_Table == null || !m_Table.Contains(name))
			{
				return Default;
			}

			// The prefix test is case-sensitive: "0x1F" is read as hex 31, while "0X1F" falls
			// through to decimal parsing and fails.
			if (m_Table[name].ToString().StartsWith("0x"))
			{
				try
				{
					nResult = Convert.ToInt32(m_Table[name].ToString().Substring(2), 16);
				}
				catch
				{
					m_bNeedToExit = true;
					Logger.Instance.Error("{0} is invalid on {1} , it need an int", m_Table[name], name);

					return Default;
				}
                
				return nResult;
			}

			try
			{
				nResult = Convert.ToInt32(m_Table[name].ToString());
			}
			catch
			{
				m_bNeedToExit = true;
				Logger.Instance.Error("{0} is invalid on {1} , it need an int", m_Table[name], name);

				return Default;
			}
            
			return nResult;
		}

		protected static int GetInt(Hashtable aTable, string name)
		{
			return GetInt(aTable, name, 0);
		}

		/// <summary>
		/// Reads from a caller-supplied table with no try block, so bad values throw to the caller
		/// and m_bNeedToExit is not set.
		/// </summary>
		protected static int GetInt(Hashtable aTable, string name, int Default)
		{
			if (aTable == null || !aTable.Contains(name))
			{
				return Default;
			}

			if (aTable[name].ToString().StartsWith("0x"))
			{
				return Convert.ToInt32(aTable[name].ToString().Substring(2), 16);
			}

			return Convert.ToInt32(aTable[name]);
		}

		/// <summary>
		/// Reads numbered columns starting at 1: ("skill", 3) reads skill1, skill2 and skill3, with
		/// 0 for any that are missing.
		/// </summary>
		protected static int[] GetintToArray(string name, int nCount)
		{
			int[] nResult = new int[nCount];

			for (int i = 0; i < nCount; ++i)
			{
				nResult[i] = GetInt(name + (i + 1).ToString());
			}

			return nResult;
		}

		/// <summary>
		/// Builds column names as name, i, name2, j from 1: ("wave", 2, "mon", 2) reads wave1mon1,
		/// wave1mon2, wave2mon1 and wave2mon2.
		/// </summary>
		protected static int[,] GetintToArray2(string name, int nCount, string name2, int nCount2)
		{
			int[,] nResult = new int[nCount, nCount2];

			for (int i = 0; i < nCount; ++i)
			{
				for (int j = 0; j < nCount2; ++j)
				{
					nResult[i, j] = GetInt(name + (i + 1).ToString() + name2 + (j + 1).ToString());
				}
			}

			return nResult;
		}

		protected static uint GetUInt(string name)
		{
			return GetUInt(name, 0U);
		}

		protected static uint GetUInt(string name, uint Default)
		{
			uint nResult = 0;

			if (m_Table == null || !m_Table.Contains(name))
			{
				return Default;
			}

			if (m_Table[name].ToString().StartsWith("0x"))
			{
				try
				{
					nResult = Convert.ToUInt32(m_Table[name].ToString().Substring(2), 0x10);
				}
				catch
				{
					m_bNeedToExit = true;
					Logger.Instance.Error("{0} is invalid on {1} , it need an uint", m_Table[name], name);

					return Default;
				}
                
				return nResult;
			}

			try
			{
				// Convert.ToUInt32 on the object lets flag totals, already stored as uint, pass
				// through unchanged, while strings are parsed as decimal.
				nResult = Convert.ToUInt32(m_Table[name]);
			}
			catch
			{
				m_bNeedToExit = true;
				Logger.Instance.Error("{0} is invalid on {1} , it need an uint", m_Table[name], name);

				return Default;
			}
            
			return nResult;
		}

		protected static uint GetUInt(Hashtable aTable, string name)
		{
			return GetUInt(aTable, name, 0U);
		}

		protected static uint GetUInt(Hashtable aTable, string name, uint Default)
		{
			if (aTable == null || !aTable.Contains(name))
			{
				return Default;
			}

			if (aTable[name].ToString().StartsWith("0x"))
			{
				return Convert.ToUInt32(aTable[name].ToString().Substring(2), 16);
			}

			return Convert.ToUInt32(aTable[name]);
		}

		protected static uint[] GetUIntToArray(string name, int nCount)
		{
			uint[] nResult = new uint[nCount];

			for (int i = 0; i < nCount; ++i)
			{
				nResult[i] = GetUInt(name + (i + 1).ToString());
			}

			return nResult;
		}

		/// <summary>
		/// Stops at the first missing or zero column: item1=5, item2=0, item3=7 gives [5].
		/// </summary>
		protected static List<uint> GetUIntToList(string name, int nCount)
		{
			List<uint> nResult = new List<uint>();

			for (int i = 0; i < nCount; ++i)
			{
				uint uiInBattle = GetUInt(name + (i + 1).ToString());
				if (uiInBattle == 0)
					break;

				nResult.Add(uiInBattle);
			}

			return nResult;
		}

		protected static long GetLong(string name)
		{
			return GetLong(name, 0L);
		}

		protected static long GetLong(string name, long Default)
		{
			if (m_Table == null || !m_Table.Contains(name))
			{
				return Default;
			}

            // No try here, so a bad value throws to the caller instead of setting m_bNeedToExit;
            // the same applies to GetULong, GetShort, GetUShort, GetByte and the delimited array
            // readers.
            long nResult = Convert.ToInt64(m_Table[name]);

            // Only the exact INT_ values are mapped; any other number is returned as read.
            if (nResult == INT_POS_UNLIMITED)
            {
                return LONG_POS_UNLIMITED;
            }
            else if (nResult == INT_NEG_UNLIMITED)
            {
                return LONG_NEG_UNLIMITED;
            }

			return nResult;
		}

		protected static ulong GetULong(string name)
		{
			return GetULong(name, (ulong)0);
		}

		protected static ulong GetULong(string name, ulong Default)
		{
			if (m_Table == null || !m_Table.Contains(name))
			{
				return Default;
			}

            ulong nResult = Convert.ToUInt64(m_Table[name]);
            // Only the positive marker is mapped here.
            if (nResult == INT_POS_UNLIMITED)
            {
                return LONG_POS_UNLIMITED;
            }

			return nResult;
		}

		protected static short GetShort(string name)
		{
			return GetShort(name, (short)0);
		}

		protected static short GetShort(string name, short Default)
		{
			if (m_Table != null && m_Table.Contains(name))
			{
				return Convert.ToInt16(m_Table[name]);
			}

			return Default;
		}

		protected static ushort GetUShort(string name)
		{
			return GetUShort(name, (ushort)0);
		}

		protected static ushort GetUShort(string name, ushort Default)
		{
			if (m_Table != null && m_Table.Contains(name))
			{
				return Convert.ToUInt16(m_Table[name]);
			}

			return Default;
		}

		protected static ushort[] GetUShortToArray(string name, int nCount)
		{
			ushort[] nResult = new ushort[nCount];

			for (int i = 0; i < nCount; ++i)
			{
				nResult[i] = GetUShort(name + (i + 1).ToString());
			}

			return nResult;
		}

		protected static string GetString(string name)
		{
			return GetString(name, string.Empty);
		}

		protected static string GetString(string name, string Default)
		{
			if (m_Table != null && m_Table.Contains(name))
			{
				// Convert.ToString also turns a uint flag total into its decimal text.
				return Convert.ToString(m_Table[name]);
			}

			return Default;
		}

		protected static string[] GetStringArray(string name)
		{
			// Splits on ';', space, parentheses, tab and line breaks and drops empty tokens:
			// "(1;2) 3" gives ["1", "2", "3"], and a missing column gives an empty array.
			string[] sResult = GetString(name).Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			return sResult;
		}

		protected static string[] GetStringToArray(string name, int nCount)
		{
			string[] strResult = new string[nCount];

			for (int i = 0; i < nCount; ++i)
			{
				strResult[i] = GetString(name + (i + 1).ToString(), string.Empty);
			}

			return strResult;
		}

		protected static float GetFloat(string name)
		{
			return GetFloat(name, 0.0f);
		}

		protected static float GetFloat(string name, float Default)
		{
			float fResult = 0;
			if (m_Table != null && m_Table.Contains(name))
			{
				try
				{
					fResult = Convert.ToSingle(m_Table[name]);
				}
				catch
				{
					m_bNeedToExit = true;
					Logger.Instance.Error("{0} is invalid on {1} , it need an float", m_Table[name], name);

					return Default;
				}

				return fResult;
			}

			return Default;
		}

		protected static float[] GetFloatArray(string name)
		{
			string[] sResult = GetString(name).Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			float[] fResult = new float[sResult.Length];
			for (int i = 0; i < sResult.Length; ++i)
			{
				// Each token is converted with Convert.ToSingle, so one bad token throws and the
				// array is not returned.
				fResult[i] = Convert.ToSingle(sResult[i]);
			}

			return fResult;
		}

		protected static float[] GetFloatToArray(string name, int nCount)
		{
			float[] fResult = new float[nCount];

			for (int i = 0; i < nCount; ++i)
			{
				fResult[i] = GetFloat(name + (i + 1).ToString());
			}

			return fResult;
		}

		protected static byte GetByte(string name)
		{
			return GetByte(name, (byte)0);
		}

		protected static byte GetByte(string name, byte Default)
		{
			if (m_Table != null && m_Table.Contains(name))
			{
				return Convert.ToByte(m_Table[name]);
			}

			return Default;
		}

		protected static byte[] GetByteToArray(string name, int nCount)
		{
			byte[] cResult = new byte[nCount];

			for (int i = 0; i < nCount; ++i)
			{
				cResult[i] = GetByte(name + (i + 1).ToString());
			}

			return cResult;
		}

		/// <summary>
		/// Same delimited form as GetStringArray, with each token converted to a byte, so values
		/// above 255 throw.
		/// </summary>
		protected static byte[] GetByteToArray(string name)
		{
			string[] sResult = GetString(name).Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			byte[] cResult = new byte[sResult.Length];

			for (int i = 0; i < sResult.Length; ++i)
			{
				cResult[i] = Convert.ToByte(sResult[i]);
			}

			return cResult;
		}

		protected static int[] GetIntArray(string name)
		{
			string[] sResult = GetString(name).Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			int[] nResult = new int[sResult.Length];

			for (int i = 0; i < sResult.Length; ++i)
			{
				nResult[i] = Convert.ToInt32(sResult[i]);
			}

			return nResult;
		}

		protected static uint[] GetUIntArray(string name)
		{
			string[] sResult = GetString(name).Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			uint[] nResult = new uint[sResult.Length];

			for (int i = 0; i < sResult.Length; ++i)
			{
				nResult[i] = Convert.ToUInt32(sResult[i]);
			}

			return nResult;
		}

		/* 데이터내에 변수를 쓸 일이 있을 경우 사용 ex) id=25,level=10 ==> 변수명: id level 이고, SortList이므로 id로 인덱스를 찾을 수 있습니다*/
		protected static SortedList<string, float> GetFloatVariable(string name)
		{
			// Parses name=value pairs from the delimited text: "id=25;level=10" gives {id: 25,
			// level: 10}.
			string[] sResult = GetString(name).Split(new char[] { ';', ' ', '(', ')', '\t', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

			SortedList<string, float> fResult = new SortedList<string, float>(sResult.Length);
			foreach (string str in sResult)
			{
				int nIdx = str.IndexOf('=');
				// Skips tokens with no '=' or with '=' first. Because spaces split tokens, "id =
				// 25" becomes "id", "=" and "25", and none of them yields an entry.
				if (nIdx <= 0)
				{
					continue;
				}

				float value;
				// A value that does not parse as a float drops the pair without any error.
				if (float.TryParse(str.Substring(nIdx + 1), out value) == false)
				{
					continue;
				}

				// SortedList.Add throws on a repeated name, so each variable may appear only once
				// in the column.
				fResult.Add(str.Substring(0, nIdx), value);
			}

			return fResult;
		}
	}
}
