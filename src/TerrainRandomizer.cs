/*
 * Varies the decoration of a terrain segment. RandomizeShow switches the ShowHideTerrainObjects on
 * or off at random, either with one roll per object or with a single roll shared by the whole
 * group. RandomizePosition shifts and rotates all TerrainObjects by one shared random offset.
 * ResetToDefault reactivates the TerrainObjects and restores their recorded transforms. The
 * segment factory calls Randomize when it hands a segment out and ResetToDefault when the segment
 * comes back, and pressing N runs reset followed by randomize.
 */
using UnityEngine;
using System.Collections.Generic;


public class TerrainRandomizer : MonoBehaviour 
{
    public List<TerrainObject> TerrainObjects;
    public Vector2 UpperMovementBounds;
    public Vector2 LowerMovementBounds;
    public Vector2 UpperRotationBounds;
    public Vector2 LowerRotationBounds;
    public bool HideAllTogether = false;
    public List<TerrainObject> ShowHideTerrainObjects;
    [Range(1,100)]
    public int HideRate = 30;
    public bool ShowAtLeastOne = true;
#region Monobehaviour
    // Update is called once per frame
    public void Update () 
    {
        if(Input.GetKeyUp(KeyCode.N))
        {
            ResetToDefault();
            Randomize();  
        }
	}
#endregion Monobehaviour


    public void Randomize()
    {
        RandomizeShow();   
    }

    public void RandomizeShow()
    {
        if (HideAllTogether)
            HideTogether();
        else
            HideSeperately();

    }

    protected void HideSeperately()
    {
        // An empty group is left alone, which also keeps the forced pick below from indexing an
        // empty list.
        if (ShowHideTerrainObjects.Count == 0)
            return;

        bool AtLeastOne = false;
        foreach(TerrainObject o in ShowHideTerrainObjects)
        {
            // The roll is 0 to 99 and an object is shown when the roll is at most HideRate, so
            // with HideRate 30 each object is shown on 31 of 100 rolls.
            int ShouldHide = Random.Range(0, 100);

            if(ShouldHide <= HideRate)
            {
                o.gameObject.SetActive(true);
                AtLeastOne = true;
            }
            else
            {
                o.transform.gameObject.SetActive(false);
            }
        }

        // With ShowAtLeastOne set, when every roll hid its object, one random object is forced
        // visible so the group never ends up empty.
        if(ShowAtLeastOne && !AtLeastOne)
        {
            int forceShow = Random.Range(0, ShowHideTerrainObjects.Count);
            ShowHideTerrainObjects[forceShow].gameObject.SetActive(true);
        }
    }

    protected void HideTogether()
    {
        // A single roll decides for the whole group, so its objects are all shown or all hidden
        // together.
        int HideRandom = Random.Range(0, 100);

        foreach (TerrainObject o in ShowHideTerrainObjects)
        {
            if (HideRandom <= HideRate)
            {
                o.gameObject.SetActive(true);
            }
            else
            {
                o.gameObject.SetActive(false);
            }
        }
    }

    public void RandomizePosition()
    {
        if (TerrainObjects.Count == 0)
            return;

        // Offsets and angles are drawn once before the loop, so every object moves and turns by
        // the same amount.
        float PosX = Random.Range(LowerMovementBounds.x, UpperMovementBounds.x);
        float PosY = Random.Range(LowerMovementBounds.y, UpperMovementBounds.y);

        float RotX = Random.Range(LowerRotationBounds.x, UpperRotationBounds.x);
        float RotY = Random.Range(LowerRotationBounds.y, UpperRotationBounds.y);


        foreach (TerrainObject o in TerrainObjects)
        {
            Vector2 pos = o.transform.position;

            pos.x += PosX;
            pos.y += PosY;

            o.transform.position = pos;
            // RotX becomes the z angle and RotY the y angle, and the rotation adds to the object's
            // current rotation.
            o.transform.Rotate(new Vector3(0, RotY, RotX));

        }
    }

    /// <summary>
    /// Only TerrainObjects are restored, so a ShowHideTerrainObjects entry that is not also in that
    /// list keeps whatever visibility it had.
    /// </summary>
    public void ResetToDefault()
    {
        foreach (TerrainObject o in TerrainObjects)
        {
            o.gameObject.SetActive(true);
            o.ResetPositionAndRotation();
        }
    }

}
