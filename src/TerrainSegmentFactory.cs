/*
 * Pools terrain segments. On first use it clones each prefab in SpawnableTerrainSegmentPrefabs
 * NoOfClonesToCreate times under SegmentPool, laid out in a grid. It then wraps every
 * TerrainSegment child of the pool in a container that remembers its pool position.
 * GetRandomSgement moves one container from the available list to the unavailable list, marks its
 * segment active and randomizes it. ReturnSegmentToPool resets the segment, moves the container
 * back and places the segment at its pool position. CheckInitialized guards both paths so the pool
 * is built once, even if a segment is requested before Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class TerrainSegmentFactory : MonoBehaviour 
{
	public int NoOfClonesToCreate;

	//Templates to create insteantiated list from
	public List<TerrainSegment> SpawnableTerrainSegmentPrefabs;
	//Instantiated list of terain segments
	protected List<TerrainSegmentPoolContainer> _availableTerrainSegments = new List<TerrainSegmentPoolContainer>();
	protected List<TerrainSegmentPoolContainer> _unAvailableTerrainSegments = new List<TerrainSegmentPoolContainer>();

	/// <summary>
	/// When this array is not empty, indices into the available list are taken from it in turn
	/// instead of at random.
	/// </summary>
	public int[] FixedDebugSequence;
	protected int _debugIndex;

    public GameObject SegmentPool;


	protected bool _initialized;

	#region Monobehaviour
	// Use this for initialization
	public void Start () 
	{
		CheckInitialized();
	}
	#endregion Monobehaviour

	#region Initial segment setup

	protected void CheckInitialized()
	{
		if(!_initialized)
		{
			// The flag is set before building, so a call made during the build does not start a
			// second one.
			_initialized = true;

            if (SegmentPool != null)
            {
                FillTerainPool();
            }
			
			ProcessSegmentPool();
		}
	}


	protected void FillTerainPool()
	{
		float xPos = 0;
		float yPos = 0;
		float rowHeight = 0;
		int count = 0;
		foreach(TerrainSegment segment in SpawnableTerrainSegmentPrefabs)
		{
			for(int index =0; index < NoOfClonesToCreate; index++)
			{
				TerrainSegment instance = UnityEngine.Object.Instantiate(segment);
                instance.transform.parent = SegmentPool.transform;
                // Process runs after parenting, so its scaled points use the scale the clone has
                // under the pool.
                instance.Process();
                rowHeight = instance.Height;

                instance.transform.localPosition = new Vector3(xPos, yPos);

                // The count runs across all prefabs, so every clone gets a distinct name.
                instance.name = instance.name + " (" + count + ")";

                // Clones sit side by side with a gap of 5, so two clones 8 wide land at x 0 and
                // 13.
                xPos += 5 + instance.Width;
                count++;
            }
			xPos = 0;
			// Each prefab gets its own row below the last, dropped by 10 plus the processed clone's height.
			yPos -= 10 + rowHeight;
		}
	}
	#endregion Initial segment setup

	public TerrainSegment GetRandomSgement()
	{
		CheckInitialized();

		if (_availableTerrainSegments.Count == 0)
		{
			Debug.LogError("No available terrain segments");
			return null;
		}

		//Get index to take
		int index;

		if (FixedDebugSequence.Length == 0)
		{
			// The integer overload excludes its maximum, so every available index can be drawn.
			index = UnityEngine.Random.Range(0, _availableTerrainSegments.Count);
		}
		else
		{
			// Each entry must be below the number of segments available at that call, because the
			// list shrinks as segments are taken.
			index = FixedDebugSequence[_debugIndex];

			++_debugIndex;
			// Wraps back to the start so the sequence repeats: for a length of 3 the index runs 0,
			// 1, 2, 0.
			_debugIndex = (_debugIndex >= FixedDebugSequence.Length) ? 0 : _debugIndex;
		}

		//Get reference
		TerrainSegmentPoolContainer segmentToTake = _availableTerrainSegments[index];
		segmentToTake.SegmentRef.Active = true;

		//Remove it from available and add to inavailable
		_availableTerrainSegments.Remove(segmentToTake);
		_unAvailableTerrainSegments.Add(segmentToTake);

		// GetComponents finds only the randomizers on the segment's root object, not those on its
		// children.
		List<TerrainRandomizer> randomizers = new List<TerrainRandomizer>(segmentToTake.SegmentRef.GetComponents<TerrainRandomizer>());
		randomizers.ForEach(x => x.Randomize());


		return segmentToTake.SegmentRef;
	}

	public void ReturnSegmentToPool(TerrainSegment segment)
	{
		List<TerrainRandomizer> randomizers = new List<TerrainRandomizer>(segment.GetComponents<TerrainRandomizer>());
		randomizers.ForEach(x => x.ResetToDefault());


		// The randomizers above are reset even when the segment is not found. A segment that is
		// already available, or that came from elsewhere, is logged as an error and left where it
		// is.
		TerrainSegmentPoolContainer poolRef = FindSegmentContainerInPool(segment, _unAvailableTerrainSegments);

		if (poolRef != null)
		{
			_availableTerrainSegments.Add(poolRef);
			_unAvailableTerrainSegments.Remove(poolRef);
			poolRef.SegmentRef.transform.position = poolRef.PoolPosition;
		}
		else
		{
			Debug.LogError("Attempted to return a TerrainSegment to pool that was not in unavailable list");
		}
	}

	protected TerrainSegmentPoolContainer FindSegmentContainerInPool(TerrainSegment segment, List<TerrainSegmentPoolContainer> pool)
	{
		foreach(TerrainSegmentPoolContainer container in pool)
		{
			if (container.SegmentRef == segment)
			{
				return container;
			}	
		}
		return null;
	}

	protected void ProcessSegmentPool()
	{
		// Rebuilds the list from scratch from the pool's direct children, so every segment under
		// the pool at this moment counts as available.
		_availableTerrainSegments = new List<TerrainSegmentPoolContainer>();

		foreach (Transform child in SegmentPool.transform)
		{
			TerrainSegment segment = child.gameObject.GetComponent<TerrainSegment>();

			// Children without a TerrainSegment are skipped.
			if (segment)
			{
				 _availableTerrainSegments.Add(new TerrainSegmentPoolContainer
				{
					SegmentRef = segment,
					PoolPosition = segment.transform.position

				});
			}
		}
	}
}


#region Helper classes

/// <summary>
/// Pairs a pooled segment with the world position it had when the pool was scanned, which is where
/// ReturnSegmentToPool puts it back.
/// </summary>
public class TerrainSegmentPoolContainer
{
	public Vector3 PoolPosition { get; set; } 
	public TerrainSegment SegmentRef { get; set;} 
}
#endregion Helper classes
