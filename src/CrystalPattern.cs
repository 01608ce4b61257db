/*
 * Places pickup crystals in fixed shapes along a track. Each pattern holds local offsets, and
 * CreatePattern turns them to face a direction, casts rays down to find the ground, then
 * instantiates and sets up one crystal per offset. The subclasses only replace the offset list.
 * They clear hitTestAllCrystals, so only the first offset is ray-tested and the rest reuse the
 * height found for it. A static counter shared by every pattern gives each set-up crystal a
 * distinct name suffix.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrystalPattern
{
	/// <summary>
	/// Height above the ground hit at which crystals float. It is also added to pos.y as the
	/// fallback height.
	/// </summary>
	public float spwHeight = 1.8f;
	public List<Vector3> crystalOffSets = new List<Vector3>();

	/// <summary>
	/// When false, only offset 0 is ray-tested, and later offsets take the height found for it.
	/// </summary>
	public bool hitTestAllCrystals = true;
	
	public CrystalPattern()
	{
		//Default behavior
		crystalOffSets.Add(new Vector3());
		
	}

	/// <summary>
	/// Shared by every instance and bumped once per configured crystal, so names differ across all
	/// patterns spawned.
	/// </summary>
	static public int crystalID = 1;

	public int GetNoOfCrystals()
	{
		return this.crystalOffSets.Count;
	}

	/// <summary>
	/// Returns the number of crystals that had a CrystalScr and were set up. An offset whose ray
	/// misses, or hits anything not named Terrain, spawns nothing.
	/// </summary>
	public int CreatePattern(Vector3 pos, Vector3 dir, GameObject crystal, ref CrystalManager cryMng, int lapNo)
	{
		int cryCnt = 0;
		//For each crystal offset create a crystal. (They gotta look like a structural type pattern)
		Quaternion rot = Quaternion.LookRotation(dir, Vector3.up);
		// Fallback height for untested offsets if offset 0's ray never reaches the terrain.
		float defaultY = pos.y + spwHeight;
		
		for(int i=0; i<crystalOffSets.Count; i++)
		{
			if(i == 0 || this.hitTestAllCrystals)
			{
				RaycastHit hitInfo;
				// The ray starts 1000 units above the rotated offset and points straight down, so
				// it finds the topmost collider beneath it.
				Vector3 rayPos = new Vector3(pos.x, pos.y + 1000.0f, pos.z) + rot * crystalOffSets[i];
				
				if (Physics.Raycast(rayPos, -Vector3.up, out hitInfo))
				{
					// A terrain hit also updates defaultY, which later untested offsets build on.
					if(hitInfo.collider.name == "Terrain")
					{
						defaultY = hitInfo.point.y + spwHeight;
						// The offset's own y is dropped here, so a ray-tested crystal always sits
						// spwHeight above the hit point.
						rayPos.Set(hitInfo.point.x, hitInfo.point.y + spwHeight, hitInfo.point.z);
						GameObject crys = (GameObject)GameObject.Instantiate(crystal, rayPos, rot);
						CrystalScr dbCrys = crys.GetComponent<CrystalScr>();
						if(dbCrys != null)
						{
							// Only lap 1 crystals start active. The others spawn inactive and
							// tagged with their lap.
							dbCrys.MakeActive(lapNo == 1);
							dbCrys.behaviour = PICKUP_BEHAVIOUR.SPAWN_FOR_ONE_LAP;
							dbCrys.activeForLap = lapNo;
							dbCrys.Start();
							dbCrys.name += crystalID++;
							cryCnt++;
						}
					}
				} // else ignore this crystal. Bad Bad data creaps in.
			}
			else
			{
				//... just use the pervious height.
				Vector3 rayPos = new Vector3(pos.x, defaultY, pos.z) + rot * crystalOffSets[i];
				// Untested offsets keep their own y on top of defaultY. This is how the Jump
				// pattern rises up to 5 units above the tested height.
				GameObject crys = (GameObject)GameObject.Instantiate(crystal, rayPos, rot);
				CrystalScr dbCrys = crys.GetComponent<CrystalScr>();
				if(dbCrys != null)
				{
					dbCrys.MakeActive(lapNo == 1);
					dbCrys.behaviour = PICKUP_BEHAVIOUR.SPAWN_FOR_ONE_LAP;
					dbCrys.activeForLap = lapNo;
					dbCrys.Start();
					dbCrys.name += crystalID++;
					cryCnt++;
				}
			}
		}
		return cryCnt;
	}
}

public class CrystalPattern_Jump : CrystalPattern
{
	/// <summary>
	/// Seven crystals 4 units apart along the direction. Heights go 2, 4, 5, 4, 2, 2 above the
	/// first crystal, whose own offset height is ignored because it is ray-tested.
	/// </summary>
	public CrystalPattern_Jump() : base()
	{
		crystalOffSets.Clear();
		float xOffSetVal = 0;

		//Default behavior
		crystalOffSets.Add(new Vector3(xOffSetVal, 2.0f, -12.0f));
		crystalOffSets.Add(new Vector3(xOffSetVal, 2.0f, -8.0f));
		crystalOffSets.Add(new Vector3(xOffSetVal, 4.0f, -4.0f));
		crystalOffSets.Add(new Vector3(xOffSetVal, 5.0f, 0.0f));
		crystalOffSets.Add(new Vector3(xOffSetVal, 4.0f, 4.0f));
		crystalOffSets.Add(new Vector3(xOffSetVal, 2.0f, 8.0f));
		crystalOffSets.Add(new Vector3(xOffSetVal, 2.0f, 12.0f));
		this.hitTestAllCrystals = false;

	}
}

public class CrystalPattern_Crouch : CrystalPattern
{
	/// <summary>
	/// The same seven-crystal line as Jump, but flat at the height found for the first crystal.
	/// </summary>
	public CrystalPattern_Crouch() : base()
	{
		crystalOffSets.Clear();
		float xOffSetVal = 0;
		
		//Default behavior
		crystalOffSets.Add(new Vector3(xOffSetVal, 0.0f, -12.0f));
		crystalOffSets.Add(new Vector3(xOffSetVal, 0.0f, -8.0f));
		crystalOffSets.Add(new Vector3(xOffSetVal, 0.0f, -4.0f));
		crystalOffSets.Add(new Vector3(xOffSetVal, 0.0f, 0.0f));
		crystalOffSets.Add(new Vector3(xOffSetVal, 0.0f, 4.0f));
		crystalOffSets.Add(new Vector3(xOffSetVal, 0.0f, 8.0f));
		crystalOffSets.Add(new Vector3(xOffSetVal, 0.0f, 12.0f));
		this.hitTestAllCrystals = false;
		
	}
}

public class CrystalPattern_Straight : CrystalPattern
{
	/// <summary>
	/// One crystal shifted sideways by xOffSetVal. As the only offset it is ray-tested and sits on
	/// the ground there.
	/// </summary>
	public CrystalPattern_Straight(float xOffSetVal) : base()
	{
		crystalOffSets.Clear();

		//Default behavior
		crystalOffSets.Add(new Vector3(xOffSetVal, 0.0f, 0.0f));
		this.hitTestAllCrystals = false;
	}
}

public class CrystalPattern_Z1 : CrystalPattern
{
	/// <summary>
	/// Slides from +8 to -8 sideways over 28 units forward.
	/// </summary>
	public CrystalPattern_Z1() : base()
	{
		crystalOffSets.Clear();
		
		crystalOffSets.Add(new Vector3(8.0f, 0.0f, -8.0f));
		crystalOffSets.Add(new Vector3(8.0f, 0.0f, -4.0f));
		crystalOffSets.Add(new Vector3(4.0f, 0.0f, 2.0f));
		crystalOffSets.Add (new Vector3(-4.0f, 0.0f, 8.0f));
		crystalOffSets.Add (new Vector3(-8.0f, 0.0f, 14.0f));
		crystalOffSets.Add (new Vector3(-8.0f, 0.0f, 20.0f));
		
		this.hitTestAllCrystals = false;
		
	}
}

public class CrystalPattern_Z2 : CrystalPattern
{
	/// <summary>
	/// Slides from -8 to +8 sideways over 20 units forward.
	/// </summary>
	public CrystalPattern_Z2() : base()
	{
		crystalOffSets.Clear();

		crystalOffSets.Add(new Vector3(-8.0f, 0.0f, -8.0f));
		crystalOffSets.Add(new Vector3(-8.0f, 0.0f, -4.0f));
		crystalOffSets.Add(new Vector3(-4.0f, 0.0f, 0.0f ));
		crystalOffSets.Add(new Vector3( 4.0f, 0.0f, 4.0f));
		crystalOffSets.Add (new Vector3(8.0f, 0.0f, 8.0f));
		crystalOffSets.Add(new Vector3(8.0f, 0.0f, 12.0f));
		
		this.hitTestAllCrystals = false;
		
	}
}

public class CrystalPattern_U1 : CrystalPattern
{
	/// <summary>
	/// Curves in from -8 to the centre line and back out to -8.
	/// </summary>
	public CrystalPattern_U1() : base()
	{
		crystalOffSets.Clear();

		crystalOffSets.Add(new Vector3(-8.0f, 0.0f, -8.0f));
		crystalOffSets.Add(new Vector3(-4.0f, 0.0f, -4.0f));
		crystalOffSets.Add(new Vector3( 0.0f, 0.0f, 0.0f ));
		crystalOffSets.Add(new Vector3( 0.0f, 0.0f, 4.0f));
		crystalOffSets.Add (new Vector3(-4.0f, 0.0f, 8.0f));
		crystalOffSets.Add(new Vector3(-8.0f, 0.0f, 12.0f));
		
		this.hitTestAllCrystals = false;
		
	}
}

public class CrystalPattern_U2 : CrystalPattern
{
	/// <summary>
	/// Mirror of U1, swinging out to +8 instead.
	/// </summary>
	public CrystalPattern_U2() : base()
	{
		crystalOffSets.Clear();

		crystalOffSets.Add(new Vector3(8.0f, 0.0f, -8.0f));
		crystalOffSets.Add(new Vector3(4.0f, 0.0f, -4.0f));
		crystalOffSets.Add(new Vector3( 0.0f, 0.0f, 0.0f ));
		crystalOffSets.Add(new Vector3( 0.0f, 0.0f, 4.0f));
		crystalOffSets.Add (new Vector3(4.0f, 0.0f, 8.0f));
		crystalOffSets.Add(new Vector3(8.0f, 0.0f, 12.0f));
		
		this.hitTestAllCrystals = false;
		
	}
}
