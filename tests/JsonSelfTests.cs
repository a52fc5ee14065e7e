using Assets.InsectsWarGame.Entity;
using LitJson;
using Xunit;

/// <summary>
/// Json_Self.GetVal on the record shapes its callers feed it.
/// </summary>
public class JsonSelfTests
{
	// The decrypted reply of GameServerHandler mode=2, as GameInfo.GetServerData reads it: a
	// nested "MainInfo" object, "WarInsectInfo" a string of '|'-joined objects.
	const string ServerReply =
		"{\"MainInfo\":{\"Id\":10000000001,\"Name\":\"5bCP5piO\",\"Coin\":500,\"Province\":\"BJ\"}," +
		"\"WarInsectInfo\":\"{\\\"Id\\\":7,\\\"Hp\\\":100,\\\"Active\\\":1}|{\\\"Id\\\":8,\\\"Hp\\\":90,\\\"Active\\\":0}|\"," +
		"\"Achievement\":{\"PlayerID\":1,\"StartWar\":2}}";

	[Fact]
	public void ServerReply_NestedObjectsAndJoinedRecordsComeBackAsJsonText()
	{
		string mainInfo = Json_Self.GetVal(ServerReply, "MainInfo");
		Assert.Equal("10000000001", Json_Self.GetVal(mainInfo, "Id"));
		Assert.Equal(500, int.Parse(Json_Self.GetVal(mainInfo, "Coin")));
		Assert.Equal("BJ", Json_Self.GetVal(mainInfo, "Province"));
		// Names are base64 UTF-8: GetVal gives the text without quotes, the caller decodes it.
		Assert.Equal("小明", TextConverter.UTF8Convert(Json_Self.GetVal(mainInfo, "Name")));

		string[] insects = Json_Self.GetVal(ServerReply, "WarInsectInfo").Split('|');
		Assert.Equal(3, insects.Length);
		Assert.Equal("{\"Id\":7,\"Hp\":100,\"Active\":1}", insects[0]);
		Assert.Equal("90", Json_Self.GetVal(insects[1], "Hp"));
		Assert.Equal("", insects[2]);

		// Compact, as GameInfo.AnalyzeJsonData (split on ',' and ':') needs.
		Assert.Equal("{\"PlayerID\":1,\"StartWar\":2}", Json_Self.GetVal(ServerReply, "Achievement"));
	}

	[Fact]
	public void SavedRecords_BooleansAndNumbersReadTheWayTheLoaderDoes()
	{
		// DBCenterHandler saves props as '|'-joined LitJson records inside the save object.
		Props used = new Props { Id = 24351479123, Name = "Props_Icon1_1", Price = 10.5m, IsUsed = true };
		Props unused = new Props { Id = 2, Name = "Props_Icon1_2", Price = 300m, IsUsed = false };
		PlayerInfoPersistence save = new PlayerInfoPersistence { Props = JsonMapper.ToJson(used) + "|" + JsonMapper.ToJson(unused), LoginTimes = 3 };
		string saved = JsonMapper.ToJson(save);

		Assert.Equal("3", Json_Self.GetVal(saved, "LoginTimes"));
		string[] props = Json_Self.GetVal(saved, "Props").Split('|');
		Assert.Equal(2, props.Length);

		// Props.IsUsed is read as == "False"; WarInsect.Active and Locked as .ToLower() == "false".
		Assert.Equal("True", Json_Self.GetVal(props[0], "IsUsed"));
		Assert.Equal("False", Json_Self.GetVal(props[1], "IsUsed"));
		Assert.Equal(24351479123L, long.Parse(Json_Self.GetVal(props[0], "Id")));
		Assert.Equal(10.5m, decimal.Parse(Json_Self.GetVal(props[0], "Price"), System.Globalization.CultureInfo.InvariantCulture));
		Assert.Equal("Props_Icon1_2", Json_Self.GetVal(props[1], "Name"));
	}

	[Fact]
	public void MissingKeysNullsAndEmptyTextGiveEmptyString()
	{
		Assert.Equal("", Json_Self.GetVal("{\"Id\":1}", "Name"));
		Assert.Equal("", Json_Self.GetVal("{\"Summary\":null}", "Summary"));
		Assert.Equal("", Json_Self.GetVal("", "Id"));
		Assert.Equal("", Json_Self.GetVal(null, "Id"));
		Assert.Throws<JsonException>(() => Json_Self.GetVal("NULL", "Id"));
	}
}
