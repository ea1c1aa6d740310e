// Engine stand-in: which fields Unity serializes, their never-null start, copies and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	internal static class Serialization
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static bool IsEngineType(Type t)
		{
			return t.Assembly == typeof(Object).Assembly;
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		public static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			if (IsList(t))
				return IsElement(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.ContainsGenericParameters
				&& !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static bool IsElement(Type t)
		{
			return !t.IsArray && !IsList(t) && IsSerializableType(t);
		}

		public static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields))
				return fields;
			var chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				chain.Insert(0, t);
			fields = chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral && (IsEngineType(f.DeclaringType)
					|| ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType))))
				.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		public static object New(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return RuntimeHelpers.GetUninitializedObject(t);
		}

		/// <summary>
		/// Serialized arrays, lists and serializable class instances start empty, never null.
		/// </summary>
		public static void InitSerializedFields(object obj, int depth = 0)
		{
			foreach (FieldInfo f in SerializedFields(obj.GetType()))
			{
				Type t = f.FieldType;
				if (f.GetValue(obj) != null || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t) || !IsSerializableType(t))
					continue;
				if (t.IsArray)
					f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
				else if (IsList(t))
					f.SetValue(obj, Activator.CreateInstance(t));
				else if (depth < 7)
				{
					object value = New(t);
					InitSerializedFields(value, depth + 1);
					f.SetValue(obj, value);
				}
			}
		}

		public static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
				f.SetValue(to, CloneValue(f.GetValue(from), map));
		}

		public static object CloneValue(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value is Delegate)
				return value;
			if (value is Object obj)
			{
				object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum)
				return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CloneValue(array.GetValue(i), map), i);
				return copy;
			}
			if (IsList(t))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					copy.Add(CloneValue(item, map));
				return copy;
			}
			if (!t.IsValueType && (IsEngineType(t) || IsSerializableType(t)))
				return CloneObject(value, map);
			return value;
		}

		public static object CloneObject(object value, Dictionary<object, object> map)
		{
			object copy = New(value.GetType());
			CopyFields(value, copy, map);
			return copy;
		}

		/// <summary>
		/// The fields JSON holds: the serialized ones, and of the engine's own types only those a
		/// script could set.
		/// </summary>
		static List<MemberInfo> JsonFields(Type type)
		{
			return SerializedFields(type).Where(f => !IsEngineType(f.DeclaringType) || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
				.Cast<MemberInfo>().ToList();
		}

		sealed class Resolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				return JsonFields(objectType);
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				return property;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract contract = base.CreateObjectContract(objectType);
				if (!objectType.IsValueType && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
				{
					contract.OverrideCreator = null;
					contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
					contract.DefaultCreatorNonPublic = false;
				}
				return contract;
			}
		}

		/// <summary>
		/// A reference to an engine object is written as the resource path it was loaded from.
		/// </summary>
		sealed class ObjectReferenceConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType)
			{
				return typeof(Object).IsAssignableFrom(objectType);
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				var path = reader.Value as string;
				return string.IsNullOrEmpty(path) ? null : Resources.Load(path, objectType);
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				var obj = value as Object;
				// References are written as the path they were loaded from, or null, whereas
				// Unity's JsonUtility writes an object holding an instance ID, so this JSON does
				// not match Unity's.
				writer.WriteValue(obj == null ? null : obj.resourcePath);
			}
		}

		public static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new Resolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			Converters = { new ObjectReferenceConverter() },
		};

		public static string ToJson(object obj, bool pretty)
		{
			Formatting formatting = pretty ? Formatting.Indented : Formatting.None;
			if (!(obj is Object))
				return JsonConvert.SerializeObject(obj, formatting, settings);
			var serializer = JsonSerializer.Create(settings);
			var json = new JObject();
			foreach (MemberInfo m in JsonFields(obj.GetType()))
			{
				var f = (FieldInfo)m;
				object value = f.GetValue(obj);
				json[f.Name] = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer);
			}
			return json.ToString(formatting);
		}
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			return Serialization.ToJson(obj, false);
		}

		public static string ToJson(object obj, bool prettyPrint)
		{
			return Serialization.ToJson(obj, prettyPrint);
		}

		public static T FromJson<T>(string json)
		{
			// Unity's JsonUtility.FromJson throws for types derived from UnityEngine.Object, such
			// as MonoBehaviour or ScriptableObject, but this stub passes any type on to Json.NET.
			return JsonConvert.DeserializeObject<T>(json, Serialization.settings);
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			JsonConvert.PopulateObject(json, objectToOverwrite, Serialization.settings);
		}
	}
}
