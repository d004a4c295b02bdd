// Stands in for the JsonFx.Json library (JsonReader, JsonWriter, JsonOptInAttribute,
// JsonTypeCoercionException), handing the work on to Newtonsoft.Json. A class marked [JsonOptIn] reads and
// writes only its public fields and properties marked [JsonOptIn]; any other class all its public fields
// and public read-write properties. Enums are written by name. Malformed JSON throws Newtonsoft's
// JsonReaderException; well-formed JSON holding a value that cannot be made the member's type throws
// JsonTypeCoercionException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	/// <summary>On a class: only its members that carry this attribute are read and written.</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class JsonOptInAttribute : Attribute
	{
	}

	/// <summary>A JSON value could not be made the type asked for.</summary>
	public class JsonTypeCoercionException : Exception
	{
		public JsonTypeCoercionException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public class JsonReader
	{
		readonly string mInput;

		public JsonReader(string input)
		{
			mInput = input;
		}

		public T Deserialize<T>()
		{
			JToken token;
			using (JsonTextReader reader = new JsonTextReader(new StringReader(mInput))) {
				reader.DateParseHandling = DateParseHandling.None;
				token = JToken.ReadFrom(reader);
				while (reader.Read())
					if (reader.TokenType != JsonToken.Comment)
						throw new JsonReaderException("Additional text after the JSON value, line " + reader.LineNumber + ", position " + reader.LinePosition + ".");
			}
			try {
				return token.ToObject<T>(JsonContract.serializer);
			} catch (JsonException e) {
				throw new JsonTypeCoercionException(e.Message, e);
			}
		}
	}

	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			StringWriter text = new StringWriter();
			JsonContract.serializer.Serialize(text, value);
			return text.ToString();
		}
	}

	/// <summary>The one serializer both sides use.</summary>
	static class JsonContract
	{
		public static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings {
			ContractResolver = new MemberResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			DateParseHandling = DateParseHandling.None,
			Converters = { new StringEnumConverter() }
		});

		/// <summary>Picks the members JsonFx reads and writes.</summary>
		sealed class MemberResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				bool optIn = objectType.IsDefined(typeof(JsonOptInAttribute), true);
				List<MemberInfo> members = new List<MemberInfo>();
				foreach (FieldInfo f in objectType.GetFields(BindingFlags.Public | BindingFlags.Instance))
					if (!f.IsInitOnly && (!optIn || f.IsDefined(typeof(JsonOptInAttribute), true)))
						members.Add(f);
				foreach (PropertyInfo p in objectType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
					if (p.GetIndexParameters().Length == 0 && p.GetGetMethod() != null && p.GetSetMethod() != null
						&& (!optIn || p.IsDefined(typeof(JsonOptInAttribute), true)))
						members.Add(p);
				return members;
			}
		}
	}
}
