using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace TELRELIN
{
    /// <summary>
    /// Shared helpers of both parts: rounding down to whole numbers, random draws (from the shared
    /// generator, or from a given seeded one so that a battle replays the same), a weighted pick,
    /// the SQL word filter for names and texts, MD5 digests and a unique-number counter.
    /// </summary>
    public static class Utility
    {
        static Random s_Random = new Random();
        static long s_Unique = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;

        // Compared in lower case against the whole text.
        static readonly string[] s_SQLFilterWords = new string[] {
            "'", "\"", ";", "--", "/*", "*/", "\\",
            "select ", "insert ", "update ", "delete ", "drop ", "truncate ", "alter ",
            "exec ", "union ", "xp_", "declare "
        };

        /// <summary>
        /// Reseeds the shared generator from the clock; called once at start.
        /// </summary>
        public static void Initialize()
        {
            s_Random = new Random(Environment.TickCount);
        }

        /// <summary>
        /// A number not given before in this run (counts up from the start time in seconds).
        /// </summary>
        public static long lUnique
        {
            get { return Interlocked.Increment(ref s_Unique); }
        }

        // Rounds down, e.g. 2.9 gives 2.
        public static int ToInt(float value)
        {
            return (int)Math.Floor(value);
        }

        public static int ToInt(double value)
        {
            return (int)Math.Floor(value);
        }

        public static uint ToUInt(float value)
        {
            return (uint)Math.Floor(value);
        }

        // A non-negative number, taken modulo by the callers.
        public static int GetRandomInt()
        {
            return s_Random.Next();
        }

        // 0 to max - 1, an index into a list of max entries.
        public static int GetRandomInt(int max)
        {
            return GetRandomInt(s_Random, max);
        }

        public static int GetRandomInt(Random seed, int max)
        {
            return seed.Next(max);
        }

        // min to max, both included (a roll of 1 to 100 is GetRandomInt(1, 100)).
        public static int GetRandomInt(int min, int max)
        {
            return GetRandomInt(s_Random, min, max);
        }

        public static int GetRandomInt(Random seed, int min, int max)
        {
            if (max < min)
            {
                return min;
            }
            return (int)(min + (long)(seed.NextDouble() * ((long)max - min + 1)));
        }

        // 0 to 1.
        public static float GetRandomFloat()
        {
            return (float)s_Random.NextDouble();
        }

        public static float GetRandomFloat(float min, float max)
        {
            return GetRandomFloat(s_Random, min, max);
        }

        public static float GetRandomFloat(Random seed, float min, float max)
        {
            return min + (float)seed.NextDouble() * (max - min);
        }

        public static bool GetRandomBool()
        {
            return GetRandomBool(s_Random);
        }

        public static bool GetRandomBool(Random seed)
        {
            return seed.Next(2) == 0;
        }

        /// <summary>
        /// Picks an index with chance in proportion to its weight (zero weights never come up);
        /// -1 when the weights sum to nothing.
        /// </summary>
        public static int CumulativeDistribution(Random seed, int[] weights)
        {
            int total = 0;
            for (int i = 0; i < weights.Length; i++)
            {
                if (weights[i] > 0)
                {
                    total += weights[i];
                }
            }
            if (total <= 0)
            {
                return -1;
            }
            int roll = seed.Next(total);
            for (int i = 0; i < weights.Length; i++)
            {
                if (weights[i] <= 0)
                {
                    continue;
                }
                if (roll < weights[i])
                {
                    return i;
                }
                roll -= weights[i];
            }
            return -1;
        }

        /// <summary>
        /// True when the text holds a quote, comment or SQL keyword that must not reach a query.
        /// </summary>
        public static bool IsSQLFilterWord(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            string lower = text.ToLowerInvariant() + " ";
            for (int i = 0; i < s_SQLFilterWords.Length; i++)
            {
                if (lower.Contains(s_SQLFilterWords[i]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// MD5 of the text's UTF-8 bytes as 32 lowercase hex digits.
        /// </summary>
        public static string GetMD5Hash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
                StringBuilder sb = new StringBuilder(32);
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
