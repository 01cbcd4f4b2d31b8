// Stand-in for the JSONObject library: an object built field by field with AddField and
// written as JSON text by ToString (System.Text.Json does the writing).
using System.Text.Json.Nodes;

public class JSONObject
{
    readonly JsonObject fields = new JsonObject();

    public void AddField(string name, string val) { fields[name] = val; }
    public void AddField(string name, int val) { fields[name] = val; }

    public override string ToString() { return fields.ToJsonString(); }
}
