/*
 * Declares a parameterless event callback and a serializable set of strings describing one
 * promotional banner.
 */
using System;

#region CrossPromote Events

public delegate void CrossPromoteEvent();

#endregion

#region Structs

[Serializable]
public struct ClickBanner
{
	public string Name;
	public string Description;
	public string IconUrl;
	public string ClickUrl;
	public string VideoUrl;
	public string ButtonText;
}

#endregion
