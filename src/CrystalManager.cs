/*
 * Files crystal positions and pickup behaviours into a two-level grid of lists, keyed by the cell
 * each position falls in on the x and z axes, with rows and cells created only when first used.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrystalInfo
{
	public Vector3 pos = new Vector3();
	public PICKUP_BEHAVIOUR behaviour = PICKUP_BEHAVIOUR.SPAWN_FOR_ONE_LAP;

	public CrystalInfo(ref Vector3 posVal, PICKUP_BEHAVIOUR beh)
	{
		pos.Set(posVal.x, posVal.y, posVal.z);
		behaviour = beh;
	}
}

public class CrystalManager
{
	public List<CrystalInfo>[][] crystalGrid;
	public int GridSize = 10; // Assuming a 1000 x 1000 unit ground area, use a 10 x 10 grid
	public float cellSize = 100.0f;

	public CrystalManager()
	{
		crystalGrid = new List<CrystalInfo>[GridSize][] ;
	}

	/// <summary>
	/// Cell indices come from truncating position over cellSize, so a crystal at (250, y, 730)
	/// lands in crystalGrid[2][7]. Both coordinates must lie between 0 and GridSize * cellSize to
	/// index the grid.
	/// </summary>
	public void AddCrystal(ref Vector3 pos, PICKUP_BEHAVIOUR behav)
	{
		int x = (int)(pos.x/cellSize);
		int z = (int)(pos.z/cellSize);
		if(crystalGrid[x] == null)
		{
			crystalGrid[x] = new List<CrystalInfo>[GridSize];
		}
		if(crystalGrid[x][z] == null)
		{
			crystalGrid[x][z] = new List<CrystalInfo>();
		}
		crystalGrid[x][z].Add(new CrystalInfo(ref pos, behav));

	}

	public void Update(DinoController avatar)
	{

	}

}
