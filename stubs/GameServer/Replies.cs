// Stands in for the game's server: finds the library's message class of each protocol ID and of
// each reply name, and fills a reply so that it packs (empty texts and lists, success results, the
// player's own data where the reply carries it).
using System;
using System.Collections.Generic;
using System.Reflection;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServerStandIn
{
	public static class Replies
	{
		static readonly Dictionary<ProtocolID, Type> s_ById = new Dictionary<ProtocolID, Type>();
		static readonly Dictionary<string, Type> s_ByName = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
		// Requests whose reply is named otherwise, as the client's handlers take them.
		static readonly Dictionary<string, string> s_Renamed = new Dictionary<string, string>
		{
			{ "C2M_LevelUpHero", "M2C_UpdataLevelUp" },
			{ "C2M_AddNewFriendByBattle", "M2C_AddNewFriend" },
		};

		static Replies()
		{
			Type[] types;
			try
			{
				types = typeof(ProtocolBase).Assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = Array.FindAll(e.Types, t => t != null);
			}
			foreach (Type type in types)
			{
				if (type.IsAbstract || type.ContainsGenericParameters || !typeof(ProtocolBase).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
					continue;
				ProtocolBase protocol;
				try
				{
					protocol = (ProtocolBase)Activator.CreateInstance(type);
				}
				catch
				{
					continue;
				}
				// Where several classes carry one ID, the class named after it is the message.
				Type known;
				if (!s_ById.TryGetValue(protocol.ID, out known) || (known.Name != protocol.ID.ToString() && type.Name == protocol.ID.ToString()))
					s_ById[protocol.ID] = type;
				if (!s_ByName.ContainsKey(type.Name) || type.Name == protocol.ID.ToString())
					s_ByName[type.Name] = type;
			}
		}

		// The received message as its own class, or null when no class carries its ID.
		public static ProtocolBase Unpack(byte[] data)
		{
			Type type;
			if (!s_ById.TryGetValue(ProtocolBase.UnpackProtocolID(data), out type))
				return null;
			ProtocolBase protocol = (ProtocolBase)Activator.CreateInstance(type);
			protocol.Unpack(data);
			return protocol;
		}

		// C2M_X is answered with M2C_X (or M2C_XResult), C2A_X with A2C_X and C2B_X with B2C_X,
		// where that class is.
		public static ProtocolBase For(ProtocolBase request, Player player)
		{
			string name = request.GetType().Name;
			if (name.Length < 5 || !name.StartsWith("C2"))
				return null;
			string reply;
			if (!s_Renamed.TryGetValue(name, out reply))
				reply = name.Substring(2, 1) + "2C" + name.Substring(3);
			Type type;
			if (!s_ByName.TryGetValue(reply, out type) && !s_ByName.TryGetValue(reply + "Result", out type))
				return null;
			return Create(type, player);
		}

		public static ProtocolBase Create(Type type, Player player)
		{
			ProtocolBase reply = (ProtocolBase)Activator.CreateInstance(type);
			Fill(reply, player, 0);
			return reply;
		}

		static void Fill(object target, Player player, int depth)
		{
			foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.IsInitOnly)
					continue;
				Type type = field.FieldType;
				object value = field.GetValue(target);
				string lower = field.Name.ToLowerInvariant();
				if (type == typeof(string))
				{
					if (value == null)
						field.SetValue(target, string.Empty);
				}
				else if (type == typeof(bool))
				{
					if (lower.Contains("succe") || lower.Contains("result"))
						field.SetValue(target, true);
				}
				else if (type.IsArray)
				{
					if (value == null)
						field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
				}
				else if (type == typeof(M2C_SelfData) && player != null)
				{
					field.SetValue(target, player.SelfData());
				}
				else if (type == typeof(M2C_AccResData) && player != null)
				{
					field.SetValue(target, HeroesAndStages.AccResData(player));
				}
				else if (type == typeof(M2C_PointsData) && player != null)
				{
					field.SetValue(target, HeroesAndStages.PointsData(player));
				}
				else if (type == typeof(M2C_LoadMainWndData) && player != null)
				{
					field.SetValue(target, player.MainWndData());
				}
				else if (typeof(ProtocolBase).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
				{
					if (value == null)
						field.SetValue(target, value = Activator.CreateInstance(type));
					if (depth < 4)
						Fill(value, player, depth + 1);
				}
			}
		}
	}
}
