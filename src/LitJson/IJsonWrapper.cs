/*
 * Contract for a dynamic JSON node that acts as both list and ordered dictionary. It exposes type
 * tests and typed getters and setters for the scalar kinds, and serialises itself through ToJson.
 */
using System.Collections;
using System.Collections.Specialized;

namespace LitJson
{
	public interface IJsonWrapper : IList, ICollection, IEnumerable,
									IOrderedDictionary, IDictionary
	{
		bool IsObject { get; }
		bool IsArray { get; }
		bool IsString { get; }
		bool IsNatural { get; }
		bool IsReal { get; }
		bool IsBoolean { get; }

		JsonType GetJsonType();
		string GetString();
		long GetNatural();
		double GetReal();
		bool GetBoolean();

		void SetJsonType(JsonType type);
		void SetString(string val);
		void SetNatural(long val);
		void SetReal(double val);
		void SetBoolean(bool val);

		string ToJson();
		void ToJson(JsonWriter writer);
	}
}
