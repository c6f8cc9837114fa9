/*
 * Holds one random-event row for the daily paper, keyed by ID: log and event text strings, two
 * option texts, two reply texts, and two reward type-value pairs.
 */
using System;
using UnityEngine;

[SerializeField]
public class DailyPaperRandomEvent
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int Type { get; set; }
    public string LogTextIDs { get; set; }
    public string RandomEventTextIDs { get; set; }
    public string OptionOneTextIDs { get; set; }
    public string OptionTwoTextIDs { get; set; }
    public int RewardType1 { get; set; }
    public float RewardValue1 { get; set; }
    public string ReplyOneTextIDs { get; set; }
    public string ReplyTwoTextIDs { get; set; }
    public int RewardType2 { get; set; }
    public float RewardValue2 { get; set; }
}
