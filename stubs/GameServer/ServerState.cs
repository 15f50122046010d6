// Stands in for the game's server: each server's own state beside its players, held by its
// PlayerStore. The parts (the maps, guilds, quests, arena, rooms, mails, friends...) keep theirs here,
// so that a later server's player starts anew even under an earlier one's login id.
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
	public partial class PlayerStore
	{
		// The store of the server the running thread answers for: a server's thread takes its own; a
		// thread that calls the parts itself (a test) takes the store it last logged in or found a player in.
		[ThreadStatic]
		static PlayerStore t_Current;
		readonly Dictionary<string, object> m_Kept = new Dictionary<string, object>();

		public void Use()
		{
			t_Current = this;
		}

		// The current server's state of that name, made on first use.
		public static T Kept<T>(string name, Func<T> make) where T : class
		{
			PlayerStore store = t_Current;
			if (store == null)
				throw new InvalidOperationException("no server's state on this thread");
			lock (store.m_Kept)
			{
				object kept;
				if (!store.m_Kept.TryGetValue(name, out kept))
					store.m_Kept[name] = kept = make();
				return (T)kept;
			}
		}
	}

	// A value that a server keeps which is not an object of its own (a counter, the waiting side).
	public class Held<T>
	{
		public T Value;
	}
}
