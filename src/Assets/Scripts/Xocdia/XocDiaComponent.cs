using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XocDiaComponent : BauCuaComponentData
{
	[SerializeField]
	public int PotBuy;
}
