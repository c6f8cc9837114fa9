/*
 * Loads the "Employee" table into Employee records keyed by Id and exposes them through static
 * methods on EmployeeReader. Lookup triggers Load the first time it finds no table. Load reads a
 * record count, then for each record seven Int32s, thirteen floats and one trailing string, in the
 * exact order of the reads. GetAllKey returns a copy of the loaded keys and does not load anything
 * itself.
 */
using System.Collections.Generic;
using System.IO;

public class Employee
{
    public int Id { get; set; }
    public int EmployeeId { get; set; }
    public int Profession { get; set; }
    public float Hp { get; set; }
    public float Speed { get; set; }
    public float runSpeed { get; set; }
    public float Atk { get; set; }
    public float AtkSpeed { get; set; }
    public float AtkRange { get; set; }
    public float HealthMax { get; set; }
    public float HealthDownFx { get; set; }
    public float SatietyMax { get; set; }
    public float SatietyDownFx { get; set; }
    public float HappinessMax { get; set; }
    public float HappinessDownFx { get; set; }
    public float Vitality { get; set; }
    public int AIMode { get; set; }
    public int Name { get; set; }
    public int Description { get; set; }
    public int Max { get; set; } 
    public string Icon { get; set; }
}

public class EmployeeReader
{
    public static int dataCount;
    static Dictionary<int, Employee> m_data;

    public static Employee Lookup(int key)
    {
        if (null == m_data && !Load())
            return null;

        Employee v = null;
        m_data.TryGetValue(key, out v);
        return v;
    }

    /// <summary>
    /// Records are keyed by Id, not EmployeeId, so Lookup expects the table's Id column. Two
    /// records with the same Id make Dictionary.Add throw partway through the load.
    /// </summary>
    public static bool Load()
    {
        var bytes = TableBytesLoader.Load("Employee");
        if (bytes == null)
            return false;

        using (var stream = new MemoryStream(bytes))
        {
            using (var reader = new BinaryReader(stream))
            {
                m_data = new Dictionary<int, Employee>();
                // The header count drives the loop. A count of zero or less leaves an empty but
                // non-null dictionary, so Lookup will not try to load again.
                dataCount = reader.ReadInt32();
                for (int i = 0; i < dataCount; ++i)
                {
                    Employee t = new Employee();
                    t.Id = reader.ReadInt32();
                    t.EmployeeId = reader.ReadInt32();
                    t.Profession = reader.ReadInt32();
                    // Thirteen consecutive 4-byte floats, from Hp through Vitality, follow the
                    // three leading Int32s.
                    t.Hp = reader.ReadSingle();
                    t.Speed = reader.ReadSingle();
                    t.runSpeed = reader.ReadSingle();
                    t.Atk = reader.ReadSingle();
                    t.AtkSpeed = reader.ReadSingle();
                    t.AtkRange = reader.ReadSingle();
                    t.HealthMax = reader.ReadSingle();   
                    t.HealthDownFx = reader.ReadSingle();   
                    t.SatietyMax = reader.ReadSingle();   
                    t.SatietyDownFx = reader.ReadSingle();   
                    t.HappinessMax = reader.ReadSingle();   
                    t.HappinessDownFx = reader.ReadSingle();   
                    t.Vitality = reader.ReadSingle();   
                    t.AIMode = reader.ReadInt32();
                    t.Name = reader.ReadInt32();
                    t.Description = reader.ReadInt32();
                    t.Max = reader.ReadInt32();
                    // The string is the last field, so every record starts with a fixed 80 bytes:
                    // 7 Int32s and 13 floats at 4 bytes each. With Icon "ab" under the reader's
                    // default UTF-8 encoding, the record adds 1 length byte and 2 characters, for
                    // 83 bytes.
                    t.Icon = reader.ReadString();
                    m_data.Add(t.Id, t);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Throws NullReferenceException if neither Lookup nor Load has run yet, because m_data is
    /// still null.
    /// </summary>
    public static List<int> GetAllKey() { return new List<int>(m_data.Keys); }
}
