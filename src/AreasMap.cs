/*
 * Sorts rooms into a width-by-height grid of Area cells, each covering areaWidth by areaHeight
 * tiles, with tile zero mapped to the grid's middle. Push files each room under the cell holding
 * its x,z corner. getRooms scans nearby cells and returns the active or corridor rooms that
 * overlap a tile rectangle. getRoomAt runs that search over one tile.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AreasMap : object
{
	public UnityScript.Lang.Array map;

	public int width;

	public int height;

	public int areaWidth;

	public int areaHeight;

	public AreasMap(int width, int height, int aWidth, int aHeight)
	{
		this.width = width;
		this.height = height;
		areaWidth = aWidth;
		areaHeight = aHeight;
		map = new UnityScript.Lang.Array(width);
		for (int i = 0; i < map.length; i++)
		{
			map[i] = new UnityScript.Lang.Array(height);
			for (int j = 0; RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", j, UnityRuntimeServices.GetProperty(map[i], "length"))); j++)
			{
				Area area = new Area();
				area.x = i;
				area.z = j;
				RuntimeServices.SetSlice(map[i], string.Empty, new object[2] { j, area });
			}
		}
	}

	public virtual void Push(Room room)
	{
		getArea(room.x, room.z).add(room);
	}

	public virtual int tileToAreaX(int x)
	{
		int halfWidth = width / 2;
		// Rounds toward negative infinity: with areaWidth 10, x = -3 gives -1 but x = -10 gives
		// exactly -1, and adding halfWidth 4 then yields cell 3.
		int areaX = x / areaWidth + ((x >= 0 || x % areaWidth == 0) ? 0 : -1);
		return areaX + halfWidth;
	}

	public virtual int tileToAreaZ(int z)
	{
		int halfHeight = height / 2;
		int areaZ = z / areaHeight + ((z >= 0 || z % areaHeight == 0) ? 0 : -1);
		return areaZ + halfHeight;
	}

	public virtual Area getArea(int x, int z)
	{
		return (Area)RuntimeServices.Coerce(RuntimeServices.GetSlice(map[tileToAreaX(x)], string.Empty, new object[1] { tileToAreaZ(z) }), typeof(Area));
	}

	public virtual UnityScript.Lang.Array getRooms(int x, int z, int w, int h)
	{
		int minX = 0;
		int minZ = 0;
		int maxX = width;
		int maxZ = height;
		// Starting one cell early catches rooms whose corner lies in the preceding cell; cells
		// outside the grid are skipped below.
		minX = tileToAreaX(x) - 1;
		minZ = tileToAreaZ(z) - 1;
		// With w = 15 and areaWidth 10, ceil(1.5) = 2, so the scan runs inclusively from one cell
		// before the start to two after it.
		maxX = (int)(minX + Mathf.Ceil(1f * w / areaWidth) + 1f);
		maxZ = (int)(minZ + Mathf.Ceil(1f * h / areaHeight) + 1f);
		UnityScript.Lang.Array result = new UnityScript.Lang.Array();
		for (int i = minX; i <= maxX; i++)
		{
			for (int j = minZ; j <= maxZ; j++)
			{
				if (i >= 0 && i < width && j >= 0 && j < height)
				{
					Area area = (Area)RuntimeServices.Coerce(RuntimeServices.GetSlice(map[i], string.Empty, new object[1] { j }), typeof(Area));
					System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(area.rooms);
					while (enumerator.MoveNext())
					{
						Room room = (Room)RuntimeServices.Coerce(enumerator.Current, typeof(Room));
						// Half-open overlap test on both axes.
						if ((room.active || room.corridor) && x + w > room.x && x < room.x + room.width && z + h > room.z && z < room.z + room.height)
						{
							result.Push(room);
							UnityRuntimeServices.Update(enumerator, room);
						}
					}
				}
			}
		}
		return result;
	}

	public virtual Room getRoomAt(int x, int z)
	{
		UnityScript.Lang.Array rooms = getRooms(x, z, 1, 1);
		// First overlapping room found, or null when none.
		return (rooms.length == 0) ? null : ((Room)RuntimeServices.Coerce(rooms[0], typeof(Room)));
	}

	public virtual void Clear()
	{
	}
}
