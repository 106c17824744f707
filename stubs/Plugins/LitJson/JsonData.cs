// Stand-in for LitJson (JsonData, JsonMapper.ToObject): the parsing is handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Text.Json;

namespace LitJson
{
	enum JsonType { None, Object, Array, String, Int, Long, Double, Boolean }

	public class JsonData : IDictionary
	{
		object mValue;
		OrderedDictionary mObject;
		List<JsonData> mArray;
		JsonType type;

		public JsonData() { }
		public JsonData(bool b) { type = JsonType.Boolean; mValue = b; }
		public JsonData(int i) { type = JsonType.Int; mValue = i; }
		public JsonData(long l) { type = JsonType.Long; mValue = l; }
		public JsonData(double d) { type = JsonType.Double; mValue = d; }
		public JsonData(string s) { type = JsonType.String; mValue = s; }

		bool IsObject => type == JsonType.Object;
		bool IsArray => type == JsonType.Array;
		/// <summary>
		/// This stub gives 0 for a value that is neither array nor object, unlike LitJson, which
		/// throws InvalidOperationException.
		/// </summary>
		public int Count => IsArray ? mArray.Count : IsObject ? mObject.Count : 0;
		public bool Contains(string key) => IsObject && mObject.Contains(key);

		public JsonData this[string key]
		{
			// This stub throws KeyNotFoundException for a key that holds JSON null, as if it were
			// missing; LitJson returns null for it.
			get => IsObject ? (JsonData)mObject[key] ?? throw new KeyNotFoundException(key) : throw new InvalidOperationException("JsonData is not an object");
			set { if (!IsObject) { type = JsonType.Object; mObject = new OrderedDictionary(); } mObject[key] = value; }
		}
		public JsonData this[int index]
		{
			get => IsArray ? mArray[index] : IsObject ? (JsonData)mObject[index] : throw new InvalidOperationException("JsonData is not a list");
			set { if (IsArray) mArray[index] = value; else mObject[index] = value; }
		}

		static T Get<T>(JsonData d, JsonType t) => d != null && d.type == t ? (T)d.mValue : throw new InvalidCastException("Instance of JsonData doesn't hold a " + t);
		/// <summary>
		/// This stub has only these two conversions, unlike LitJson, which also converts to and
		/// from string, long and double.
		/// </summary>
		public static explicit operator int(JsonData d) => Get<int>(d, JsonType.Int);
		public static implicit operator JsonData(bool b) => new JsonData(b);

		public override bool Equals(object obj) => obj is JsonData d && d.type == type && (mValue == null ? ReferenceEquals(d, this) : mValue.Equals(d.mValue));
		public override int GetHashCode() => mValue?.GetHashCode() ?? base.GetHashCode();
		public override string ToString() => type switch
		{
			JsonType.Object => "JsonData object",
			JsonType.Array => "JsonData array",
			JsonType.Boolean => (bool)mValue ? "True" : "False",
			JsonType.Double => ((double)mValue).ToString(CultureInfo.InvariantCulture),
			_ => Convert.ToString(mValue, CultureInfo.InvariantCulture) ?? "",
		};

		internal static JsonData From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var o = new JsonData { type = JsonType.Object, mObject = new OrderedDictionary() };
					foreach (JsonProperty p in e.EnumerateObject()) o.mObject[p.Name] = From(p.Value);
					return o;
				case JsonValueKind.Array:
					var a = new JsonData { type = JsonType.Array, mArray = new List<JsonData>() };
					foreach (JsonElement x in e.EnumerateArray()) a.mArray.Add(From(x));
					return a;
				case JsonValueKind.String: return new JsonData(e.GetString());
				case JsonValueKind.Number:
					if (e.TryGetInt32(out int i)) return new JsonData(i);
					if (e.TryGetInt64(out long l)) return new JsonData(l);
					return new JsonData(e.GetDouble());
				case JsonValueKind.True: return new JsonData(true);
				case JsonValueKind.False: return new JsonData(false);
				default: return null;
			}
		}

		IDictionary Dict => IsObject ? mObject : throw new InvalidOperationException("JsonData is not an object");
		object IDictionary.this[object key] { get => Dict[key]; set => Dict[key] = value; }
		ICollection IDictionary.Keys => Dict.Keys;
		ICollection IDictionary.Values => Dict.Values;
		bool IDictionary.IsFixedSize => false;
		bool IDictionary.IsReadOnly => false;
		bool ICollection.IsSynchronized => false;
		object ICollection.SyncRoot => this;
		void IDictionary.Add(object key, object value) => Dict.Add(key, value);
		void IDictionary.Clear() => Dict.Clear();
		bool IDictionary.Contains(object key) => IsObject && mObject.Contains(key);
		void IDictionary.Remove(object key) => Dict.Remove(key);
		IDictionaryEnumerator IDictionary.GetEnumerator() => Dict.GetEnumerator();
		void ICollection.CopyTo(Array array, int index) => Dict.CopyTo(array, index);
		IEnumerator IEnumerable.GetEnumerator() => IsArray ? mArray.GetEnumerator() : Dict.GetEnumerator();
	}

	public static class JsonMapper
	{
		/// <summary>
		/// On malformed input this stub throws System.Text.Json's JsonException, unlike LitJson,
		/// which throws LitJson.JsonException.
		/// </summary>
		public static JsonData ToObject(string json)
		{
			using JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
			return JsonData.From(doc.RootElement);
		}
	}
}
