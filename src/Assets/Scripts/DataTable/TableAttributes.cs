using System;

/// <summary>
/// 标记表格的行类（随表格一起预先加载）
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public class PreLoadAttributes : Attribute
{
}

/// <summary>
/// 标记表格行类的主键字段（各 Reader 以它为字典的键）
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
public class KeyPropAttributes : Attribute
{
}
