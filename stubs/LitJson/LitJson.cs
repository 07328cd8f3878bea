// Stand-in for LitJson: the first commit keeps only LitJson's delegate declarations (src/ThirdParty/Dictionary/JsonFx),
// which name JsonWriter and IJsonWrapper as types; nothing of the game writes or reads JSON through them, so they carry no members.
namespace LitJson
{
	public interface IJsonWrapper { }

	public class JsonWriter { }
}
