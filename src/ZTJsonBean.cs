/*
 * Serializable shapes for the JSON sent to the host: a head holds parts, and each part holds
 * damage entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ZTJsonHead
{
	public List<ZTJsonPart> appearancePartsList;
	public ZTJsonHead()
	{
		appearancePartsList=new List<ZTJsonPart>();
	}
}

[Serializable]
public class ZTJsonPart
{
	public string appearancePartsCode;				//车身部位代码
	public string appearancePartsName;				//车身名称
	public List<ZTJsonIssue> appearancePartsDamageList;
	
	/// <summary>
	/// Lists and strings start non-null, so callers can Add at once and unset fields serialize as
	/// empty strings.
	/// </summary>
	public ZTJsonPart()
	{
		appearancePartsDamageList=new List<ZTJsonIssue>();
		appearancePartsCode=string.Empty;
		appearancePartsName=string.Empty;
	}
}
[Serializable]
public class ZTJsonIssue
{
	public string damageCode;						//故障的代码
	public string damageName;						//unity传给安卓的时候故障的名称
	public ZTJsonIssue()
	{
		damageCode=string.Empty;
		damageName=string.Empty;
	}
}
