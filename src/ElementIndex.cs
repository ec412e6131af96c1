/*
 * Two byte-backed element choices; a default field holds Zero, value 0.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public enum ElementIndex : byte
	{
		Zero,
		Random,
	}
}
