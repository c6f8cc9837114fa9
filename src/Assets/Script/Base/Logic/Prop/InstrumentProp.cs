/*
 * Shared singleton holder with no state or behavior of its own.
 */
using UnityEngine;
using CS;

public class InstrumentProp
{
    public static readonly InstrumentProp Inst = Singleton<InstrumentProp>.Inst;

    public InstrumentProp() { }
}
