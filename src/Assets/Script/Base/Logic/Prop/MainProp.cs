/*
 * Holds global build settings: the platform, the network config and feature toggles, with checks
 * derived from the platform and the official network.
 */
using CS;

public class MainProp
{
    public static readonly MainProp Inst = Singleton<MainProp>.Inst;

	public WorkTerrace workTerrace;

	public bool IS_ANDROID
	{
		// Editor_CN counts as both Android and editor, so it passes IS_ANDROID and IS_EDITOR.
		get { return workTerrace == WorkTerrace.Android||workTerrace==WorkTerrace.Editor_CN; }
	}

	public bool IS_EDITOR
	{
		get { return workTerrace == WorkTerrace.Editor_OSX || workTerrace == WorkTerrace.Editor_CN; }
	}

	/// <summary>
	/// 是否是火爆版本
	/// </summary>
	public bool IS_HOTTEST;

	public NetworkIPConfig NetConfig;

	/// <summary>
	/// 是否是正式服版本
	/// </summary>
	public bool IS_OfficialNet
	{
		get { 
			return NetConfig == NetworkIPConfig.Official ||NetConfig== NetworkIPConfig.Official_HK; }
	}

	public bool IS_GUIDE = true;
	public bool IS_DEBUG = true;
	public bool IS_PAY = true;
	public bool IS_FIRSTLOGIN;


	public MainProp() { }
}
