using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Tallowmere2
{
	/// <summary>
	/// JSON for the game's data classes, through Newtonsoft.Json, with Unity's serialisation rules:
	/// the public fields and the [SerializeField] non-public fields are written; properties,
	/// readonly and [NonSerialized] fields are not, nor fields that hold scene objects, delegates or
	/// engine classes that Unity does not serialise (such as Ping). Enums are written as numbers.
	/// </summary>
	public static class FullSerializer
	{
		static readonly JsonSerializerSettings compressedSettings = CreateSettings(Formatting.None);
		static readonly JsonSerializerSettings prettySettings = CreateSettings(Formatting.Indented);

		public static string Serialize(Type type, object value, JsonStyle jsonStyle)
		{
			JsonSerializerSettings settings = jsonStyle == JsonStyle.Pretty ? prettySettings : compressedSettings;
			return JsonConvert.SerializeObject(value, type, settings);
		}

		/// <summary>Throws a JsonException when the text is not valid JSON for the type.</summary>
		public static object Deserialize(Type type, string json)
		{
			return JsonConvert.DeserializeObject(json, type, compressedSettings);
		}

		static JsonSerializerSettings CreateSettings(Formatting formatting)
		{
			JsonSerializerSettings settings = new JsonSerializerSettings();
			settings.Formatting = formatting;
			settings.ContractResolver = new UnityFieldContractResolver();
			settings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
			return settings;
		}

		/// <summary>Picks the members the way Unity's serialiser does.</summary>
		class UnityFieldContractResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				// Base classes first, so their fields come first as in Unity.
				Stack<Type> types = new Stack<Type>();
				for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				{
					types.Push(t);
				}
				while (types.Count > 0)
				{
					Type t = types.Pop();
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
						if (field.IsInitOnly) continue;
						if (!field.IsPublic && !field.IsDefined(typeof(UnityEngine.SerializeField), true)) continue;
						if (!IsSerializableFieldType(field.FieldType)) continue;
						members.Add(field);
					}
				}
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				// Non-public [SerializeField] fields are read and written too.
				property.Readable = true;
				property.Writable = true;
				return property;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract contract = base.CreateObjectContract(objectType);
				// Like Unity, a class without a parameterless constructor is still created, with
				// its fields then filled from the JSON.
				if (!objectType.IsValueType && contract.DefaultCreator == null && !objectType.IsAbstract)
				{
					contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
				}
				return contract;
			}

			static bool IsSerializableFieldType(Type type)
			{
				if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) return true;
				if (typeof(Delegate).IsAssignableFrom(type)) return false;
				if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return false;
				if (type.IsArray) return IsSerializableFieldType(type.GetElementType());
				if (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type))
				{
					foreach (Type argument in type.GetGenericArguments())
					{
						if (!IsSerializableFieldType(argument)) return false;
					}
					return true;
				}
				if (type.IsValueType) return true;
				// The game's own classes, and [Serializable] classes from elsewhere.
				return type.Assembly == typeof(FullSerializer).Assembly || type.IsDefined(typeof(SerializableAttribute), false);
			}
		}
	}
}
