// Stands in for the game's server: finds the library's message class of each protocol ID, and fills
// a reply so that it packs (empty texts and lists, success results, the player's own data where the
// reply carries it).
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
