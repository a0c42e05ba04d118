// Stand-in for the Unity engine: JsonUtility and the serializer's rules (which fields, default values).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new Resolver(), ObjectCreationHandling = ObjectCreationHandling.Replace };

		public static string ToJson(object obj) { return obj == null ? "" : JsonConvert.SerializeObject(obj, settings); }
		public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }

		sealed class Resolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				return Serial.Fields(objectType).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)).ToList<MemberInfo>();
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				p.ValueProvider = new Filled(p.ValueProvider, p.PropertyType);
				return p;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract c = base.CreateObjectContract(objectType);
				if (!objectType.IsValueType)
				{
					c.CreatorParameters.Clear();
					c.OverrideCreator = a => Serial.New(objectType);
					c.OnDeserializedCallbacks.Add((o, context) => Serial.Fill(o, 0));
				}
				return c;
			}
		}

		sealed class Filled : IValueProvider
		{
			readonly IValueProvider inner;
			readonly Type type;

			public Filled(IValueProvider inner, Type type)
			{
				this.inner = inner;
				this.type = type;
			}

			public object GetValue(object target) { return inner.GetValue(target) ?? Serial.Default(type, 0); }
			public void SetValue(object target, object value) { inner.SetValue(target, value); }
		}
	}

	internal static class Serial
	{
		internal static List<FieldInfo> Fields(Type type)
		{
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !(t.Assembly == typeof(Serial).Assembly && typeof(Object).IsAssignableFrom(t)); t = t.BaseType)
				list.InsertRange(0, t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && IsSerializedType(f.FieldType)));
			return list;
		}

		static bool IsSerializedType(Type t)
		{
			// Arrays and lists are accepted here whatever their element type, so an array of
			// arrays or a list of lists passes, unlike Unity, whose serializer skips nested
			// container types.
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializedType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializedType(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsSerial(t) || t.IsValueType && t.Assembly == typeof(Serial).Assembly;
		}

		internal static bool IsSerial(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsPrimitive && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;
		}

		internal static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static void Fill(object o, int depth)
		{
			foreach (FieldInfo f in Fields(o.GetType()))
				if (f.GetValue(o) == null)
					f.SetValue(o, Default(f.FieldType, depth));
		}

		internal static object Default(Type t, int depth)
		{
			if (t == typeof(string))
				return "";
			if (t.IsArray)
				return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(t);
			if (!IsSerial(t) || t.IsValueType || depth > 9)
				return null;
			object o = New(t);
			Fill(o, depth + 1);
			return o;
		}
	}
}
