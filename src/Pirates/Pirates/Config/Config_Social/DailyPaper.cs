using System;
using UnityEngine;

/// <summary>
/// Holds one daily-paper row keyed by ID: a Type plus text-ID strings, one general and eight
/// numbered variants, all kept as raw strings.
/// </summary>
[SerializeField]
public class DailyPaper
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int Type { get; set; }
    public string TextIDs { get; set; }
    public string TextIDsTyp1 { get; set; }
    public string TextIDsTyp2 { get; set; }
    public string TextIDsTyp3 { get; set; }
    public string TextIDsTyp4 { get; set; }
    public string TextIDsTyp5 { get; set; }
    public string TextIDsTyp6 { get; set; }
    public string TextIDsTyp7 { get; set; }
    public string TextIDsTyp8 { get; set; }
}
