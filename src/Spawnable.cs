/*
 * Accumulates frame time while playing and destroys the object once it passes LiveTime; entering
 * the menu state destroys it at once.
 */
using UnityEngine;

public class Spawnable : BaseGameObject {

    public float LiveTime = 1.0f;
    public float _currentTime;

	public string SpawnName = "Not Set";
	
	// Update is called once per frame
	public virtual void Update () {
        if(Globals.GameState == Globals.State.PLAYING)
        {
            _currentTime += Time.deltaTime;
            if (ShouldKill())
            {
                Destroy(gameObject);
            }
        }
        else if(Globals.GameState == Globals.State.MENU)
        {
            Destroy(gameObject);
        }
		
	}

    public bool ShouldKill()
    {
        // Strictly greater, so destruction happens on the first update where accumulated time
        // exceeds LiveTime.
        return _currentTime > LiveTime;
    }
}
