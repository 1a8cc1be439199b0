// Stands in for JsonFx's JsonReader and JsonWriter, which src/JsonFx/Json/JsonInterfaces.cs names as parameter types
// only; no code reads or writes JSON through them.
namespace JsonFx.Json
{
    public class JsonReader
    {
    }

    public class JsonWriter
    {
    }
}
