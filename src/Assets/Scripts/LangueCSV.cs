/*
 * Holds one row of localized text: an Id tagged KeyPropAttributes, then a string and a paired
 * float size for each of eight languages.
 */
using UnityEngine;
[PreLoadAttributes]
public class LangueTxt 
{

    [KeyPropAttributes]
    public int ID { get; set; }

    public string CN { get; set; }

    public float CNsize { get; set; }
    public string EN { get; set; }

    public float ENsize { get; set; }
    public string ES { get; set; }

    public float ESsize { get; set; }
    public string PT { get; set; }

    public float PTsize { get; set; }
    public string DE { get; set; }

    /// <summary>
    /// Desize, Frsize, Jpsize and Krsize are cased differently from CNsize and ENsize, so any
    /// lookup by name must use this exact spelling.
    /// </summary>
    public float Desize { get; set; }
    public string FR { get; set; }

    public float Frsize { get; set; }
    public string JP { get; set; }

    public float Jpsize { get; set; }

    public string KR { get; set; }

    public float Krsize { get; set; }
}
