using System.Globalization;
using LitJson;

/// <summary>
/// Reads one value out of the flat JSON records the game server sends and the game saves
/// (records are split on '|' or '$' by the callers first).
/// </summary>
public static class Json_Self
{
	/// <summary>
	/// The value of key in the JSON object text json, as text: a string without its quotes, a
	/// number as a plain invariant number ("12", "10.5"), a boolean as "True" or "False" (callers
	/// test == "False" or .ToLower() == "false"), and a nested object or array as its JSON text,
	/// so it can be read with GetVal again.
	/// A missing key, a JSON null, an empty text or a text that is not an object give "", so
	/// .Split/.Replace/.ToLower on the result do not throw and int.Parse("") fails as it would on
	/// a bad value. Text that is not JSON at all throws LitJson's JsonException.
	/// </summary>
	public static string GetVal(string json, string key)
	{
		if (string.IsNullOrEmpty(json))
		{
			return string.Empty;
		}

		JsonData data = JsonMapper.ToObject(json);
		if (!data.IsObject || !data.ContainsKey(key))
		{
			return string.Empty;
		}

		JsonData val = data[key];
		if (val == null)
		{
			return string.Empty;
		}
		if (val.IsObject || val.IsArray)
		{
			return val.ToJson();
		}
		// JsonData.ToString would print a double in the current culture.
		if (val.IsDouble)
		{
			return ((double)val).ToString("R", CultureInfo.InvariantCulture);
		}
		return val.ToString();
	}
}
