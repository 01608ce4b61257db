using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class childPathInfo
{
	public int childID = -1;
	public int ParentStartNode = -1;
	public int ParentSidePathEqual = -1;
	public int ParentEndNode = -1;
	public int ChildStartNode = -1;
	public int ChildEndNode = -1;
}


[System.Serializable]
public class trackPath
{
	public Transform		pathTrans;				// Transform reffering to the track path gameObject
	public bool				isMainPath;				// Boolean telling if the current path is the main path of the track (not a sub path)
	public List<Vector3>	points = new List<Vector3>();
	public List<float>		distances = new List<float>();
	public bool				loopPath = true;					// Boolean telling if the current path is circular or not
	public int 				uniqueID = -1;				// unique id for this path
	public List<childPathInfo> childPaths = new List<childPathInfo>();


	/// <summary>
	/// Only the first child named "Markers" is read; its children are renamed Marker_0, Marker_1
	/// ... in order.
	/// </summary>
	public void ReadPoints()
	{
		points.Clear();
		distances.Clear();
		if(pathTrans != null)
		{
			int count = pathTrans.GetChildCount();
			for(int i=0; i<count; i++)
			{
				Transform child = pathTrans.GetChild(i);
				if(child.gameObject.name == "Markers")
				{
					count = child.GetChildCount();
					for(int t=0; t<count; t++)
					{
						Transform pT = child.GetChild(t);
						if(pT != null)
						{
							pT.name = "Marker_" + t;
							points.Add(new Vector3(pT.position.x, pT.position.y, pT.position.z));
							distances.Add(0.0f);
						}
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Fills distances backwards as distance-to-end. Example: initialDistance 10, lastPos 5 from
	/// the end node, nodes 3 apart: end = 15, previous = 18.
	/// </summary>
	public void CalculateDistance(float initialDistance, int endNode, Vector3 lastPos)
	{
		if(endNode < distances.Count)
		{
			distances[endNode] = initialDistance + Vector3.Distance(lastPos, points[endNode]);
			for(int i=endNode-1; i>=0; i--)
			{
				distances[i] = distances[i+1] + Vector3.Distance(points[i+1], points[i]);
			}
		}
	}

	public void CalculateDistances()
	{
		if(points.Count == 0)
			return;

		//Calculate distances relative to a single path.
		float distance = 0;
		if(loopPath)
			distance = Vector3.Distance(points[0], points[points.Count-1]);
		CalculateDistance(distance, points.Count-1, points[points.Count-1]);

		//Calculate distances relative to a sub path with respect to its parent path. This is a extension to our single path system.
		for(int i=0; i<childPaths.Count; i++)
		{
			childPathInfo cpData = childPaths[i];
			// The child path's distances continue from the parent node where it rejoins.
			if(cpData.ParentEndNode > -1 && cpData.ParentEndNode < points.Count && cpData.ChildEndNode > -1)
			{
				trackPath cPath = SetupGame.setupGame.GetPath(cpData.childID);
				if(cPath != null)
				{
					cPath.CalculateDistance(distances[cpData.ParentEndNode], cpData.ChildEndNode, points[cpData.ParentEndNode]);
				}
			}
		}
	
	}

	/// <summary>
	/// Returns distances[0], the full length measured back from the end.
	/// </summary>
	public float GetPathDistances(bool onlyMainPath)
	{
		if(points.Count == 0)
			return 0;

		//Find initial distance
		float dst = distances[0];

		if(onlyMainPath)
		{
			//Subtract distances for the portion of the track between the sub path end points and the main path.
			for(int i=0; i<childPaths.Count; i++)
			{
				childPathInfo cpData = childPaths[i];
				// Nodes at index 0 are excluded by the > 0 test.
				if(cpData.ParentEndNode > 0 && cpData.ParentEndNode < distances.Count
					&& cpData.ParentStartNode > 0 && cpData.ParentStartNode < distances.Count)
				{
						// Assumes the start node comes before the end node, so the difference is
						// positive.
						float subDist = distances[cpData.ParentStartNode] - distances[cpData.ParentEndNode];
						dst -= subDist;
				}
			}

		}

		//return total distance.
		return dst;
	}

	/// <summary>
	/// Walks along the path and places one pattern each time distance passes startDist + gap * n,
	/// taking patterns from the front of cryPat. It stops once maxCrystals is reached; the last
	/// pattern can push the count past that limit.
	/// </summary>
	public void GenerateCrystals(ref List<CrystalPattern> cryPat, int lapNo, float gapBtwPatterns, float startDist, GameObject crystal, 
		ref CrystalManager cryMng, int maxCrystals)
	{
		float lapDist = 0.0f;
		float initialDist = distances[0];
		int patternCnt = 0;
		int cnt = 0;

		for(int i=1; i<distances.Count-1; i++)
		{
			// distances decrease along the path, so the drop is the length travelled.
			lapDist += (initialDist - distances[i]);
			initialDist = distances[i];
			if(lapDist > (startDist + gapBtwPatterns * patternCnt))
			{
				patternCnt++;
				if(cryPat.Count > 0 && i < points.Count -1)
				{
					cnt += cryPat[0].CreatePattern(points[i], points[i+1] - points[i], crystal, ref cryMng, lapNo);
					cryPat.RemoveAt(0);
				}
			}
			if(cnt >= maxCrystals)
				break;

		}
	}
}
