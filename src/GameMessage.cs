using UnityEngine;

/// <summary>
/// Adds nothing to GamePlayMenus, since Start and Update are empty.
/// </summary>
public class GameMessage : GamePlayMenus
{

    void Start()
    {
    }
	// Update is called once per frame
	void Update ()
    {
	
	}
}
