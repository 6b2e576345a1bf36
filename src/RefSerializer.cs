using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Adds a record and every record reachable through [Reference] and [ReferenceList] fields to the
/// store's lists: the record under the given type's name, the others under their field's declared
/// (or element) type name. A record already in any list keeps its place and ID.
/// </summary>
public class RefSerializer
{
    private readonly Dictionary<string, List<Savable>> data;
    private readonly HashSet<object> visited = new HashSet<object>(ReferenceEqualityComparer.Instance);

    public RefSerializer(Dictionary<string, List<Savable>> data)
    {
        this.data = data;
    }

    public void Build<T>(T value) where T : Savable
    {
        Build(value, typeof(T).Name);
    }

    private void Build(Savable value, string name)
    {
        if (value == null || !visited.Add(value))
            return;
        if (!data.Values.Any(l => value.ID >= 0 && value.ID < l.Count && l[value.ID] == value))
        {
            if (!data.ContainsKey(name))
                data.Add(name, new List<Savable>());
            data[name].Add(value);
            value.ID = data[name].Count - 1;
        }
        foreach (var field in value.GetType().GetFields())
        {
            if (field.IsDefined(typeof(ReferenceAttribute), true))
                Build(field.GetValue(value) as Savable, field.FieldType.Name);
            else if (field.IsDefined(typeof(ReferenceListAttribute), true) && field.GetValue(value) is IList list)
                foreach (var item in list)
                    Build(item as Savable, field.FieldType.GetGenericArguments()[0].Name);
        }
    }
}
