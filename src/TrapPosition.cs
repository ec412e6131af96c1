using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// One place a trap may sit relative to an open cell of the room: against the block on one side
	/// of it (ceiling, floor, east or west wall, or a spinner anchor), or free in the middle.
	/// Room cells are the open cells of DungeonRoomStruct.wallVectors; every other cell is solid.
	/// </summary>
	[Serializable]
	public class TrapPosition
	{
		public TrapPositionID id;

		/// <summary>
		/// Mounted on a side wall, so the trap faces along its row.
		/// </summary>
		public bool IsHorizontal { get { return id == TrapPositionID.EastBlock || id == TrapPositionID.WestBlock; } }
		/// <summary>
		/// Mounted on the ceiling or the floor, so the trap faces along its column.
		/// </summary>
		public bool IsVertical { get { return id == TrapPositionID.Ceiling || id == TrapPositionID.Floor; } }

		/// <summary>
		/// The neighbouring cell the trap is fixed to, which must be solid. Center has none and
		/// needs all eight neighbours open instead.
		/// </summary>
		public static bool TryGetAnchorOffset(TrapPositionID positionID, out Vector2 offset)
		{
			switch(positionID)
			{
				case TrapPositionID.Ceiling:
				case TrapPositionID.SpinnerTrap_Top:					offset = new Vector2( 0f,  1f); return true;
				case TrapPositionID.Floor:
				case TrapPositionID.SpinnerTrap_Bottom:					offset = new Vector2( 0f, -1f); return true;
				case TrapPositionID.EastBlock:
				case TrapPositionID.SpinnerTrap_Right:					offset = new Vector2( 1f,  0f); return true;
				case TrapPositionID.WestBlock:
				case TrapPositionID.SpinnerTrap_Left:					offset = new Vector2(-1f,  0f); return true;
				case TrapPositionID.SpinnerTrap_TopRight:				offset = new Vector2( 1f,  1f); return true;
				case TrapPositionID.SpinnerTrap_BottomRight:			offset = new Vector2( 1f, -1f); return true;
				case TrapPositionID.SpinnerTrap_BottomLeft:				offset = new Vector2(-1f, -1f); return true;
				case TrapPositionID.SpinnerTrap_TopLeft:				offset = new Vector2(-1f,  1f); return true;
				case TrapPositionID.SpinnerTrap_TopRightRight:			offset = new Vector2( 2f,  1f); return true;
				case TrapPositionID.SpinnerTrap_BottomRightRight:		offset = new Vector2( 2f, -1f); return true;
				case TrapPositionID.SpinnerTrap_BottomLeftLeft:			offset = new Vector2(-2f, -1f); return true;
				case TrapPositionID.SpinnerTrap_TopLeftLeft:			offset = new Vector2(-2f,  1f); return true;
				default:												offset = Vector2.zero; return false;
			}
		}

		/// <summary>
		/// True when the trap can go in the open cell unitPos at this position: the anchor cell is
		/// solid (or, for Center, the cell is surrounded by open cells), the row or column it faces
		/// along is not reserved, and no path-blocking trap sits in the cell or, for a path-blocking
		/// trap, next to it.
		/// </summary>
		public bool IsValidFromWallVector(Vector2 unitPos, DungeonRoomStruct roomStruct, HashSet<int> reservedColumns, HashSet<int> reservedRows, Trap trapPrefab, HashSet<Vector2> trapsPlacedOnUnitVectors)
		{
			Dictionary<Vector2, Vector2> openCells = roomStruct.wallVectors;
			if(!openCells.ContainsKey(unitPos))
				return false;

			if(TryGetAnchorOffset(id, out Vector2 anchor))
			{
				if(openCells.ContainsKey(unitPos + anchor))
					return false;
			}
			else
			{
				for(int x = -1; x <= 1; x++)
					for(int y = -1; y <= 1; y++)
						if(!openCells.ContainsKey(new Vector2(unitPos.x + x, unitPos.y + y)))
							return false;
			}

			if(IsHorizontal && reservedRows.Contains((int)unitPos.y))
				return false;
			if(IsVertical && reservedColumns.Contains((int)unitPos.x))
				return false;

			if(trapsPlacedOnUnitVectors.Contains(unitPos))
				return false;
			if(trapPrefab.BlocksPath)
			{
				if(trapsPlacedOnUnitVectors.Contains(unitPos + Vector2.right) || trapsPlacedOnUnitVectors.Contains(unitPos + Vector2.left)
					|| trapsPlacedOnUnitVectors.Contains(unitPos + Vector2.up) || trapsPlacedOnUnitVectors.Contains(unitPos + Vector2.down))
					return false;
			}

			return true;
		}
	}
}
